/*
 * Builds the ability, artifact, prestige, gear, furnace and snowmon prefabs and tab contents. It
 * also builds the HUD ability bar and the mythical item objects. Blank components that the tabs
 * hold are removed with Destroy, which drops their whole object, and are replaced by new ones on
 * the intended children, or their objects are moved under the right roots. Build calls
 * ConfigureArtifacts for ArtifactController. Build calls BuildProgressObjects after the canvas
 * exists, because it uses Canvas and finds the GUI_imagePulse that Build added earlier.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

// Abilities, skill trees and artifacts; prestige, mythical items, gear, the furnace and the snowmon:
// their screens, tabs and effect prefabs.
public static partial class MainScene
{
	static partial void BuildAbilities()
	{
		Prefab("Abilities/Drill/Drill", typeof(DrillObject));
		// The potato prefab has no component of its own; its Potato child carries the
		// ExpandingObject.
		GameObject potato = Prefab("Abilities/HotPotato/PotatoEffect");
		Child<ExpandingObject>(potato.transform, "Potato");
		Prefab("Abilities/EnchantSpell/EnchantEffect", typeof(AudioSource), typeof(EnchantSpellInit));
		Prefab("Abilities/Snowball/Snowball", typeof(SpriteRenderer), typeof(SnowballObject));

		GameObject equipMenu = ScreenRoot("PlayerEquipMenu");
		// The UITabbedWindow is the one Tabbed added when it built the shell.
		UITabbedWindow tabs = equipMenu.GetComponent<UITabbedWindow>();

		Engine.AddComponent<UIAbilityTab>(Tab("PlayerEquipMenu", 0), t =>
		{
			t.equippedAbilityLayout = Child<HorizontalLayoutGroup>(t, "equippedAbilityLayout");
			t.scrollviewLayout = Child<VerticalLayoutGroup>(t, "scrollviewLayout");
			t.abilityButtonPrototype = Child<UIAbilityButtonv3>(t, "abilityButtonPrototype").gameObject;
			t.replacingAbilityButton = Child<UIAbilityButtonv3>(t, "replacingAbilityButton");
			// Both prototypes start hidden.
			t.abilityButtonPrototype.SetActive(false);
			t.replacingAbilityButton.gameObject.SetActive(false);
		});

		// The returned tab is kept so the equip menu screen's artTab can point at it.
		UIArtifactTab artifactTab = Engine.AddComponent<UIArtifactTab>(Tab("PlayerEquipMenu", 2), t =>
			t.artifactWidgetPrototype = ArtifactWidget(Child<UIArtifactWidget>(t, "artifactWidgetPrototype")).gameObject);
		Engine.AddComponent<UIPlayerEquipMenuScreen>(equipMenu, s =>
		{
			s.tabWindowController = tabs;
			s.artTab = artifactTab;
			s.tabArrowController = Child<UITabArrowIndicator>(s, "tabArrowController");
			// The buttons follow the order of the tabs that BuildScreenShells gave this screen:
			// Ability, SkillTree, Artifact.
			s.tabArrowController.tabButtons = new[] { Child<Button>(s.tabArrowController, "AbilityTabButton"),
				Child<Button>(s.tabArrowController, "SkillTreeTabButton"), Child<Button>(s.tabArrowController, "ArtifactTabButton") };
		});

		Screen("SkillTreeChoicePopup", typeof(UISkillTreeChoicePopup));
		// The info popup's widget gets the same root layout as the card prototype.
		ArtifactWidget(Screen("ArtifactInfoPopup", typeof(UIArtifactWidget)).GetComponent<UIArtifactWidget>());
	}

	static partial void BuildProgress()
	{
		Prefab("Prefabs/Biomes/PrestigeEffect", typeof(PrestigeEffectScript));
		Engine.AddComponent<UIPrestigeTab>(Tab("BiomeScreen", 1), t =>
		{
			t.mapButton = Child<UITriggerButton>(t, "mapButton");
			t.PickCostBar = Child<UIBarFill>(t, "PickCostBar");
			// The requirement shows while prestige is out of reach, the pick cost and its progress once in reach.
			Destroy(t.ReqTextLoc);
			// The new localizer sits on a ReqText child of LowerUnavail, so it shows with the
			// unavailable half.
			t.ReqTextLoc = Child<TMPro.TextMeshProUGUI>(t.LowerUnavail.transform, "ReqText").gameObject.AddComponent<I2.Loc.Localize>();
			// This builds the hierarchy LowerAvail → PicksProgressRoot and PicksCostCompleteRoot.
			// PicksProgressRoot holds the percent root and the cost text; the percent root holds
			// the percent. SetParent with false keeps the local layout.
			t.PicksProgressRoot.transform.SetParent(t.LowerAvail.transform, false);
			t.PicksCostCompleteRoot.transform.SetParent(t.LowerAvail.transform, false);
			t.PickCostPercentRoot.transform.SetParent(t.PicksProgressRoot.transform, false);
			t.PickCostText.transform.SetParent(t.PicksProgressRoot.transform, false);
			t.PickCostPercent.transform.SetParent(t.PickCostPercentRoot.transform, false);
			t.PickCostTextConq.transform.SetParent(t.PicksCostCompleteRoot.transform, false);
			// Only the conquered progress text is switched with the conquered state.
			t.EnableRootsForConq = new[] { t.ConqProgressText.gameObject };
		});
		Engine.AddComponent<UIGearStoreTab>(Tab("StoreScreen", 1), t =>
		{
			t.layout = Child<VerticalLayoutGroup>(t, "layout");
			t.itemTemplate = Child<UIGearStoreItem>(t, "itemTemplate").gameObject;
			t.itemTemplate.SetActive(false);
			// Set at run time to the boots row's button.
			Destroy(t.bootsBuyButton);
			// The field is left null after its object is destroyed.
			t.bootsBuyButton = null;
		});

		Screen("MythicalBlockPopup", typeof(UIMythicalBlockPopup));
		Screen("UIGiftOfTheConqueror", typeof(UIGiftOfTheConqueror));
		Screen("GearInfoPopup", typeof(UIGearInfoPopup));

		GameObject furnace = Screen("UIFurnaceBlockSelectScreen");
		// The furnace shares ConfigureBlockSelect with the snowmon screen.
		Engine.AddComponent<UIFurnaceBlockSelectScreen>(furnace, s => ConfigureBlockSelect(s));
		GameObject snowmonScene = Prefab("Prefabs/Seasonal/SnowmonScene", typeof(SnowMonzAnimation));
		GameObject snowmon = Screen("SnowmonBlockSelect");
		Engine.AddComponent<SnowmonBlockSelect>(snowmon, s =>
		{
			// Accepted because SnowmonBlockSelect is a UIFurnaceBlockSelectScreen, so it gets the
			// same layout, prototype and tween.
			ConfigureBlockSelect(s);
			// The snowmon is built of any blocks the player holds.
			s.showRecipeBlocks = false;
			s.showInventoryBlocks = true;
			s.showBlocksWithoutRecipe = true;
			s.showBlocksWithoutQuantity = false;
			s.snomonScenePrefab = snowmonScene;
			s.baseBlockAni = Child<UIPopColorAnimation>(s, "baseBlockAni");
			s.midBlockAni = Child<UIPopColorAnimation>(s, "midBlockAni");
			// Loads Textures/Snowmon/pKlawz0 to pKlawz2 into a new list.
			s.pKlawzOptions = new System.Collections.Generic.List<Sprite>(Sprites("Snowmon/pKlawz", 3));
		});
	}

	static void ConfigureBlockSelect(UIFurnaceBlockSelectScreen s)
	{
		s.layout = Child<VerticalLayoutGroup>(s, "layout");
		s.biomePrototype = Child<UIBlockBiomeGroup>(s, "biomePrototype").gameObject;
		// The biome group prototype starts hidden.
		s.biomePrototype.SetActive(false);
		s.tweenToTarget = Child<ScrollViewTween>(s, "tweenToTarget");
	}

	// The looks an artifact can roll.
	static void ConfigureArtifacts(ArtifactController a)
	{
		Sprite[] icons = Sprites("Artifacts/Artifact", 3);
		a.artifactDisplayData = new ArtifactDisplayData[icons.Length];
		// Entry i pairs sprite Artifacts/Artifacti with key "NAME_"+i; for example, i 2 gives
		// Artifact2 and NAME_2.
		for (int i = 0; i < icons.Length; i++) a.artifactDisplayData[i] = new ArtifactDisplayData { icon = icons[i], localizeNameKey = "NAME_" + i };
	}

	// An artifact card as the prefab has it: the labels with their localizers, the artifact's texts
	// under the root shown for any artifact, the unequipped-only texts under the inactive root.
	static UIArtifactWidget ArtifactWidget(UIArtifactWidget w)
	{
		// Removes the blank localizers' objects before new ones are added on the name and equip
		// texts.
		Destroy(w.nameTextLoc, w.nameTextLocParams, w.equipTextLoc);
		w.nameTextLoc = w.nameText.gameObject.AddComponent<I2.Loc.Localize>();
		w.nameTextLocParams = w.nameText.gameObject.AddComponent<I2.Loc.LocalizationParamsManager>();
		w.equipTextLoc = w.equipText.gameObject.AddComponent<I2.Loc.Localize>();
		// These eleven parts move under the root shown for any artifact.
		foreach (Component c in new Component[] { w.icon, w.nameText, w.tierText, w.abilityTitle, w.abilityEffectText, w.skillTitle,
			w.skillEffectText, w.upgradeCostText, w.rerollCostText, w.trashText, w.equipText })
			c.transform.SetParent(w.activeArtifactRoot.transform, false);
		// These six parts move under the inactive root.
		foreach (Component c in new Component[] { w.inactiveAbilityTitle, w.inactiveAbilityText, w.inactiveSkillTitle, w.inactiveSkillText,
			w.inactiveTitle, w.inactiveDesc })
			c.transform.SetParent(w.inactiveArtifactRoot.transform, false);
		return w;
	}

	static void Destroy(params Component[] blanks)
	{
		// Destroys each component's whole GameObject, not just the component. A null entry throws
		// on c.gameObject, and Unity carries out the destruction after the current frame's update.
		foreach (Component c in blanks) UnityEngine.Object.Destroy(c.gameObject);
	}

	// The HUD's ability bar (four slot buttons under the canvas, outside the screens) and the
	// mythical items' effects.
	static void BuildProgressObjects()
	{
		// The bar is a child of Canvas named AbilityBar, not a top-level object.
		Add<UIAbilityScreen>("AbilityBar", bar =>
		{
			// Slot buttons are named Ability0 up to MAX_ABILITY_SLOTS-1, each knowing its own
			// index.
			for (int i = 0; i < AbilityController.MAX_ABILITY_SLOTS; i++) Child<UIAbilityButton>(bar, "Ability" + i).abilityIndex = i;
		}, Canvas);
		// The mythical items' indicator image (GUI_imagePulse's) sits on the canvas.
		UnityEngine.Object.FindObjectOfType<GUI_imagePulse>().targetImage.transform.SetParent(Canvas, false);
		GameObject pearlsText = Prefab("Prefabs/Mythical/LegendaryContraptionEffect");
		Child<TMPro.TextMeshProUGUI>(pearlsText.transform, "Text");
		// The scene object's child effect is the registered prefab itself, with its Text child.
		Add<LegendaryContraptionOfTheEndScript>(l => l.ChildEffectGameObject = pearlsText);
		// Needs no setup.
		Add<DaringDoodadDiscoveryScript>();
	}
}
