using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill tree the player chose (Player, Chest or Idle; kept in GameData.skillTree, -1 before
/// the first choice) and the skill boosts artifacts give. A skill counts once it belongs to the
/// chosen tree; each boost point is one percent of its effect (GetSkillValue). Choosing again
/// after the first time costs GameBalance.skillTreeResetCost runic.
/// </summary>
public class SkillController : MonoBehaviour
{
    public static SkillController Instance { get; private set; }

    public const string SKILL_TREE_POPUP = "SkillTreeChoicePopup";

    static readonly Dictionary<SkillTree, SkillType[]> TreeSkills = new Dictionary<SkillTree, SkillType[]>
    {
        { SkillTree.Player, new[] { SkillType.PickDamage, SkillType.CritChance, SkillType.CritDamage, SkillType.LuckPercent,
            SkillType.MobSpawn, SkillType.PickaxePowerDuration, SkillType.PickaxePowerCooldown, SkillType.BlockAdder, SkillType.MobDropAdder } },
        { SkillTree.Chest, new[] { SkillType.ChestAbilityFind, SkillType.ChestArtifactFind, SkillType.ChestCompanionFind,
            SkillType.ChestRareFind, SkillType.ChestUpgradeFind, SkillType.ChestInstantUnlockChance, SkillType.ChestMobSpawn } },
        { SkillTree.Idle, new[] { SkillType.OverallPPSBoost, SkillType.ArmorPPSBoost, SkillType.WeaponsPPSBoost,
            SkillType.CompanionPPSBoost, SkillType.TreasuresPPSBoost, SkillType.FurnaceDupingChance, SkillType.HopperEfficiency } }
    };

    private readonly Dictionary<SkillType, int> m_skillBoosts = new Dictionary<SkillType, int>();

    public static SkillTree? CurrentSkillTree
    {
        get { return GameData.skillTree < 0 ? (SkillTree?)null : (SkillTree)GameData.skillTree; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>Artifacts can boost every skill but the legacy relic's hopper efficiency.</summary>
    public static bool IsSkillBoostable(SkillType skill)
    {
        return skill != SkillType.HopperEfficiency;
    }

    public static bool IsSkillUnlocked(SkillType skill)
    {
        SkillTree? tree = CurrentSkillTree;
        return tree.HasValue && Array.IndexOf(TreeSkills[tree.Value], skill) >= 0;
    }

    /// <summary>Sets the artifact boost of a skill (0 clears it).</summary>
    public void ModifySkillBoost(SkillType skill, int amount, bool refresh)
    {
        m_skillBoosts[skill] = amount;
        if (refresh)
        {
            FullSkillRefresh();
        }
    }

    /// <summary>A skill's effect in percent: its boost points while the skill is unlocked.</summary>
    public float GetSkillValue(SkillType skill)
    {
        int boost;
        return IsSkillUnlocked(skill) && m_skillBoosts.TryGetValue(skill, out boost) ? boost : 0f;
    }

    /// <summary>The skill tree's GetSkillValue, 0 while the skill tree is not in the scene yet.</summary>
    public static float SkillPercent(SkillType skill)
    {
        return Instance != null ? Instance.GetSkillValue(skill) : 0f;
    }

    /// <summary>Makes the stats that read the skills take their new values.</summary>
    public void FullSkillRefresh()
    {
        Damage.UpdateCurrentStats();
    }

    /// <summary>
    /// A new balance's skill point curves: nothing in this version prices a skill point with them,
    /// so there is nothing to work out again.
    /// </summary>
    public void RefreshSkillPointCost()
    {
    }

    /// <summary>
    /// Opens the tree choice; once a tree is chosen, a new choice first asks for the reset's runic.
    /// </summary>
    public void ShowSkillTreeChoice()
    {
        if (CurrentSkillTree.HasValue)
        {
            UISpendRunicPopup.CreateModal("UI_POPUP/SPENDRUNIC_SKILL_RESET_TITLE", "UI_POPUP/SPENDRUNIC_SKILL_RESET_BODY",
                "SkillTreeReset", GameBalance.gameBalance.skillTreeResetCost, OpenChoicePopup, null);
        }
        else
        {
            OpenChoicePopup();
        }
    }

    void OpenChoicePopup()
    {
        UIScreenManager.Instance.Show(SKILL_TREE_POPUP);
        UISkillTreeChoicePopup popup = UIScreenManager.Instance.GetScreenComponent<UISkillTreeChoicePopup>();
        if (popup != null)
        {
            popup.SetCallback(ChooseSkillTree);
        }
    }

    public void ChooseSkillTree(SkillTree tree)
    {
        GameData.skillTree = (int)tree;
        FullSkillRefresh();
        GameData.updatePPS();
    }
}
