/*
 * Fills one reward slot shown when a chest opens. Each Set method handles one kind of reward and
 * sets the icon, the localized name, the count text, the glow and the "new" badge. It also stores
 * the sound label that can be read afterwards through audioLabel. OnEnable restores white text and
 * hides the glow, which undoes the rarity tint that only SetArtifact applies.
 */
using I2.Loc;
using static Struts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIChestRewardItem : MonoBehaviour
{
	public Image icon;

	public TextMeshProUGUI countText;

	public TextMeshProUGUI nameText;

	public Localize nameTextLoc;

	public LocalizationParamsManager nameTextLocParams;

	public GameObject glowRoot;

	public GameObject viewRoot;

	public GameObject isNewRoot;

	public Sprite papaKlawzIcon;

	public Sprite skillPointIcon;

	/// <summary>
	/// Each Set method assigns this. SetSeasonalSpecial does so only for EggBundle, so any other
	/// value keeps the label from the previous setup.
	/// </summary>
	public ResourceManager.AudioLabel audioLabel { get; private set; }

	private void OnEnable()
	{
		// Resets the colors that SetArtifact tints. No other Set method touches these colors, so a
		// reused slot keeps its tint until it is enabled again.
		countText.color = Color.white;
		nameText.color = Color.white;
		glowRoot.SetActive(value: false);
	}

	public void HideView()
	{
		viewRoot.SetActive(value: false);
	}

	public void ShowView()
	{
		viewRoot.SetActive(value: true);
	}

	public void SetForBlockId(BlockIndex id, int p_count, bool p_forceRare = false)
	{
		icon.sprite = BlockLevelManager.BlockDataDict[id].Icon;
		nameTextLoc.SetTerm(Localizer.GetTermKey(id));
		countText.text = p_count.ToString();
		bool rare = BlockLevelManager.IsBlockRare(id);
		// The glow follows rarity or the force flag, but the sound follows rarity alone. A common
		// block with p_forceRare true glows but still gets ChestItem.
		glowRoot.SetActive(rare || p_forceRare);
		isNewRoot.SetActive(value: false);
		audioLabel = ((!rare) ? ResourceManager.AudioLabel.ChestItem : ResourceManager.AudioLabel.ChestItemSpecial);
	}

	public void SetCompanion(PPSCompanion? id)
	{
		countText.text = string.Empty;
		glowRoot.SetActive(value: false);
		audioLabel = ResourceManager.AudioLabel.ChestItemSpecial;
		// The enum member's name is appended to build the Resources path, so each sprite asset
		// must be named exactly like its member.
		icon.sprite = Resources.Load<Sprite>("Textures/Items/Companions/" + id);
		nameTextLoc.SetTerm(Localizer.GetTermKey(id));
		isNewRoot.SetActive(value: false);
	}

	public void SetItem(SeasonalItem? id)
	{
		countText.text = string.Empty;
		glowRoot.SetActive(value: false);
		audioLabel = ResourceManager.AudioLabel.ChestItemSpecial;
		icon.sprite = Resources.Load<Sprite>("Textures/Items/Seasonal/" + id);
		nameTextLoc.SetTerm(Localizer.GetTermKey(id));
		isNewRoot.SetActive(value: false);
	}

	public void SetTreasure(ChestTreasure? id)
	{
		countText.text = string.Empty;
		glowRoot.SetActive(value: false);
		audioLabel = ResourceManager.AudioLabel.ChestItemSpecial;
		icon.sprite = Resources.Load<Sprite>("Textures/Items/Treasures/" + id);
		nameTextLoc.SetTerm(Localizer.GetTermKey(id));
		isNewRoot.SetActive(value: false);
	}

	public void SetSeasonTreasure(SeasonalTreasure? id)
	{
		countText.text = string.Empty;
		glowRoot.SetActive(value: false);
		audioLabel = ResourceManager.AudioLabel.ChestItemSpecial;
		// Seasonal treasures share the Seasonal folder with seasonal items.
		icon.sprite = Resources.Load<Sprite>("Textures/Items/Seasonal/" + id);
		nameTextLoc.SetTerm(Localizer.GetTermKey(id));
		isNewRoot.SetActive(value: false);
	}

	public void SetPickaxe(Pickaxe? pickaxe)
	{
		audioLabel = ResourceManager.AudioLabel.ChestItemPickaxe;
		// .Value requires a non-null pickaxe. A null argument throws InvalidOperationException
		// before any field changes.
		icon.sprite = PickaxeController.GetPickaxeSprite(pickaxe.Value, playLockedSprites: false, zoomTo75: true);
		glowRoot.SetActive(value: true);
		countText.text = string.Empty;
		nameTextLoc.SetTerm(Localizer.GetTermKey(pickaxe));
		isNewRoot.SetActive(value: false);
	}

	public void SetSeasonalSpecial(SeasonalSpecial? id)
	{
		// Only EggBundle is handled. Any other value leaves the whole slot as it was.
		if (id == SeasonalSpecial.EggBundle)
		{
			nameTextLoc.SetTerm("EVENTS/EGGBUNDLE");
			countText.text = string.Empty;
			audioLabel = ResourceManager.AudioLabel.ChestRareItem;
			icon.sprite = Resources.Load<Sprite>("Textures/Eggs/EggBundle");
			glowRoot.SetActive(value: true);
			isNewRoot.SetActive(value: false);
		}
	}

	public void SetArtifact(ArtifactData artifact)
	{
		icon.sprite = artifact.artifactIcon;
		nameTextLoc.SetTerm(artifact.artifactNameKey);
		// The name term takes basePowerLevel as its number parameter, and the count shows it with
		// a plus sign, so power 3 reads "+3".
		nameTextLocParams.SetParameterValue(Localizer.NUM_KEY, artifact.basePowerLevel.ToString(), true);
		nameText.color = artifact.GetRarityColor();
		countText.text = "+" + artifact.basePowerLevel;
		countText.color = artifact.GetRarityColor();
		glowRoot.SetActive(value: true);
		audioLabel = ResourceManager.AudioLabel.ChestRareItem;
		isNewRoot.SetActive(value: false);
	}

	public void SetAbility(AbilityType abilityType, int count)
	{
		Ability ability = AbilityController.AbilityCollection[abilityType];
		// The default icon wins whenever it is assigned. AbilityIcon is only the fallback.
		if (ability.DefaultAbilityIcon != null)
		{
			icon.sprite = ability.DefaultAbilityIcon;
		}
		else
		{
			icon.sprite = ability.AbilityIcon;
		}
		// The reward counts as new when the ability is flagged new and its held quantity equals
		// count or count+1. For Quantity 5, count 5 or 4 marks it new, and count 3 does not.
		bool isNew = ability.IsNew && (ability.Quantity - 1 == count || ability.Quantity == count);
		nameTextLoc.SetTerm(ability.AbilityShortNameKey);
		countText.text = count.ToString();
		audioLabel = ((!isNew) ? ResourceManager.AudioLabel.ChestItem : ResourceManager.AudioLabel.ChestItemSpecial);
		glowRoot.SetActive(isNew);
		isNewRoot.SetActive(isNew);
	}

	public void SetForPapaKlawz()
	{
		icon.sprite = papaKlawzIcon;
		// The name is written as plain text from ScriptLocalization rather than set as a term on
		// nameTextLoc.
		nameText.text = ScriptLocalization.Get("SEASONAL_WINTER/PAPA_KLAWZ_NAME");
		countText.text = string.Empty;
		audioLabel = ResourceManager.AudioLabel.ChestRareItem;
		glowRoot.SetActive(value: true);
		isNewRoot.SetActive(value: false);
	}

	public void SetForSkillPoint(int count)
	{
		// Only a count of exactly 1 uses the singular string. Both 0 and counts above 1 get the
		// plural.
		nameText.text = ((count != 1) ? ScriptLocalization.Get("UI_MENUS/SKILL_POINTS_PLURAL") : ScriptLocalization.Get("UI_MENUS/SKILL_POINTS_SINGULAR"));
		icon.sprite = skillPointIcon;
		countText.text = count.ToString();
		audioLabel = ResourceManager.AudioLabel.ChestRareItem;
		glowRoot.SetActive(value: true);
		isNewRoot.SetActive(value: false);
	}

	public void SetForEnderPearl(int count)
	{
		nameText.text = ScriptLocalization.Get("BLOCKS/ENDERPEARL");
		icon.sprite = BlockLevelManager.BlockDataDict[BlockIndex.EnderPearl].Icon;
		countText.text = count.ToString();
		audioLabel = ResourceManager.AudioLabel.ChestRareItem;
		glowRoot.SetActive(value: true);
		isNewRoot.SetActive(value: false);
	}
}
