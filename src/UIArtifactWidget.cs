using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

/// <summary>
/// Main UI mono meant to display Artifacts gained from any source.
/// </summary>
public class UIArtifactWidget : MonoBehaviour
{
    /// <summary>
    /// Shows a generic Image component for showing the Artifact's icon.
    /// </summary>
    public Image icon;
    /// <summary>
    /// Shows the name and power level of the artifact.
    /// </summary>
    public TextMeshProUGUI nameText;
    /// <summary>
    /// Shows the rarity against rarity coloring of the artifact.
    /// </summary>
    public TextMeshProUGUI tierText;
    /// <summary>
    /// Show the Effects the ability boosts when active.
    /// </summary>
    public TextMeshProUGUI abilityEffectText;
    /// <summary>
    /// Shows the skill boosts the artifact gives while active.
    /// </summary>
    public TextMeshProUGUI skillEffectText;
    /// <summary>
    /// Shows the ability boosts the inactive artifact would give if activated.
    /// </summary>
    public TextMeshProUGUI inactiveAbilityText;
    /// <summary>
    /// Shows the skill boosts the inactive artifact would give if activated.
    /// </summary>
    public TextMeshProUGUI inactiveSkillText;
    /// <summary>
    /// Shows the cost of upgrading the current artifact.
    /// </summary>
    public TextMeshProUGUI upgradeCostText;
    /// <summary>
    /// Shows the cost of rerolling the artifact's boosts.
    /// </summary>
    public TextMeshProUGUI rerollCostText;
    /// <summary>
    /// Shows how much would be gained if the artifact were trashed.
    /// </summary>
    public TextMeshProUGUI trashText;
    /// <summary>
    /// Used for basic animation of the widget lol.
    /// </summary>
    public UIPopupAnimation popAnimation;

    /// <summary>
    /// Tracks whether the widget has yet to play its popup animation or not.
    /// </summary>
    public bool hasAnimatedIn;

    /// <summary>
    /// Handles localization of the Artifact's name.
    /// </summary>
    public Localize nameTextLoc;
    /// <summary>
    /// Handles localization of the Artifact's rarity.
    /// </summary>
    public Localize tierTextLoc;
    /// <summary>
    /// Used in the localization of the Artifact's power level.
    /// </summary>
    public LocalizationParamsManager nameTextLocParams;

    /// <summary>
    /// Container holding visuals and functions meant for an active artifact.
    /// </summary>
    public GameObject activeArtifactRoot;
    /// <summary>
    /// Container holding visuals and functions meant for an inactive artifact.
    /// </summary>
    public GameObject inactiveArtifactRoot;
    /// <summary>
    /// Container holding visuals and functions meant for an empty artifact slot.
    /// </summary>
    public GameObject emptyRoot;
    /// <summary>
    /// Contains all UI components that indicate the Artifact is new.
    /// </summary>
    public GameObject[] isNewRoot;

    /// <summary>
    /// Title that indicates that ability boosts the artifact provides, if active.
    /// </summary>
    public TextMeshProUGUI abilityTitle;
    /// <summary>
    /// Title that indicates that skill boosts the artifact provides, if active.
    /// </summary>
    public TextMeshProUGUI skillTitle;

    /// <summary>
    /// Title that indicates that ability boosts the artifact provides, if inactive.
    /// </summary>
    public TextMeshProUGUI inactiveAbilityTitle;
    /// <summary>
    /// Title that indicates that skill boosts the artifact provides, if inactive.
    /// </summary>
    public TextMeshProUGUI inactiveSkillTitle;

    /// <summary>
    /// Title to indicate the inactivity of the artifact.
    /// </summary>
    public TextMeshProUGUI inactiveTitle;
    /// <summary>
    /// Description that indicates the boosts are available, if equipped.
    /// </summary>
    public TextMeshProUGUI inactiveDesc;

    /// <summary>
    /// Used for localizing whether if the current artifact will be equipped or unequipped when pressed.
    /// </summary>
    public Localize equipTextLoc;
    /// <summary>
    /// Shows the green check mark if the artifact is equipped.
    /// </summary>
    public TextMeshProUGUI equipText;

    /// <summary>
    /// The artifact currently assigned to this UI.
    /// </summary>
    private ArtifactData m_targetArtifact;

    /// <summary>
    /// Cache data used for updating the View with new boost values.
    /// </summary>
    private Dictionary<SkillType, int> m_prevSkill;
    /// <summary>
    /// Cache data used for updating the View with new boost values.
    /// </summary>
    private Dictionary<AbilityType, int> m_prevAbil;

    /// <summary>
    /// Reference to the tab that contains this widget if there is one.
    /// </summary>
    public UIArtifactTab parentTab;


    /// <summary>
    /// Call this only when the widget is activated manually or after supplied with a target artifact.
    /// </summary>
    public void OnActivate()
    {
        // OnActivate adds a handler each time it runs, and SetTargetArtifact also subscribes, so
        // calling both for one artifact makes UpdateView run twice per change.
        if(m_targetArtifact != null)
        {
            m_targetArtifact.OnArtifactChange += UpdateView;
        }
    }

    /// <summary>
    /// Call this only when the widget is deactivated manually or going to change its target artifact.
    /// </summary>
    public void OnDeactivate()
    {
        if(m_targetArtifact != null)
        {
            m_targetArtifact.OnArtifactChange -= UpdateView;
        }
    }

    /// <summary>
    /// The main callback to tell the View to update when the artifact data changes.
    /// </summary>
    public void UpdateView()
    {
        if(m_targetArtifact == null)
        {
            activeArtifactRoot.SetActive(false);
            inactiveArtifactRoot.SetActive(false);
            emptyRoot.SetActive(true);

            // An empty slot never shows the "new" markers, even if the previous artifact had them.
            for (int i = 0; i < isNewRoot.Length; ++i)
            {
                if(isNewRoot[i].activeSelf)
                {
                    isNewRoot[i].SetActive(false);
                }
            }
        }
        else
        {
            bool equipped = m_targetArtifact.currState == (int)ArtifactState.ACTIVE;

            activeArtifactRoot.SetActive(true);
            // activeArtifactRoot stays on for every artifact; inactiveArtifactRoot is layered on
            // top only when the artifact is not equipped.
            inactiveArtifactRoot.SetActive(!equipped);
            emptyRoot.SetActive(false);

            for (int i = 0; i < isNewRoot.Length; ++i)
            {
                if (isNewRoot[i].activeSelf != m_targetArtifact.isNew)
                {
                    isNewRoot[i].SetActive(m_targetArtifact.isNew);
                }
            }

            UpdateArtifactDetails();
        }

        // The pop animation plays once per widget, empty or not; reset hasAnimatedIn to replay it.
        if(popAnimation != null && !hasAnimatedIn)
        {
            hasAnimatedIn = true;
            // The animation waits three frames after this call, presumably so layout has settled
            // before it starts.
            StartCoroutine(CoroutineUtility.SimpleWaitTripleFrame(() =>
            {
                popAnimation.DoAnimation();
            }));
        }
    }

    /// <summary>
    /// Update the text data for the widget.
    /// </summary>
    private void UpdateArtifactDetails()
    {
        if(m_targetArtifact == null)
        {
            return;
        }

        icon.sprite = m_targetArtifact.artifactIcon;
        nameTextLoc.SetTerm(m_targetArtifact.artifactNameKey);
        nameTextLocParams.SetParameterValue(Localizer.NUM_KEY, m_targetArtifact.basePowerLevel.ToString(), true);

        tierText.text = m_targetArtifact.GetRarityString();
        tierText.color = m_targetArtifact.GetRarityColor();

        if (null != upgradeCostText)
        {
            bool hasResources = ArtifactDust.UIinteger >= m_targetArtifact.UpgradeDustCost;
            // When short, the label shows the balance against the cost, e.g. "120 / 300", in dark
            // red.
            upgradeCostText.text = hasResources ? m_targetArtifact.UpgradeDustCost.ToString() : ArtifactDust.UIstring + " / " + m_targetArtifact.UpgradeDustCost;
            upgradeCostText.color = hasResources ? Color.white : ResourceManager.darkred;
        }

        if (null != rerollCostText)
        {
            bool hasResources = ArtifactDust.UIinteger >= m_targetArtifact.RerollDustCost;
            // This branch uses UIinteger while the upgrade label uses UIstring, so the two balance
            // texts can be formatted differently.
            rerollCostText.text = hasResources ? m_targetArtifact.RerollDustCost.ToString() : ArtifactDust.UIinteger + " / " + m_targetArtifact.RerollDustCost;
            rerollCostText.color = hasResources ? Color.white : ResourceManager.darkred;
        }

        if (null != trashText)
        {
            trashText.text = m_targetArtifact.TrashDustGain.ToString();
        }

        if (null != equipText)
        {
            bool equipped = m_targetArtifact.currState == (int)ArtifactState.ACTIVE;
            equipTextLoc.SetTerm(equipped ? "ARTIFACT/ACTION_UNEQUIP" : "ARTIFACT/ACTION_EQUIP");
        }

        // The cost and equip labels above update even when effects are hidden; only the boost
        // lists are skipped.
        if(!doShowEffects)
        {
            return;
        }

        StringBuilder outStr = new StringBuilder();
        List<ArtifactController.ArtifactBoostData<AbilityType>> inactiveAbilities = new List<ArtifactController.ArtifactBoostData<AbilityType>>();
        bool hasActiveAbilities = false;

        for (int i = 0; i < m_targetArtifact.abilityBoostList.Count; ++i)
        {
            var boost = m_targetArtifact.abilityBoostList[i];

            // Boosts for abilities missing from the collection are dropped from both the active
            // and the inactive lists.
            if (!AbilityController.AbilityCollection.ContainsKey(boost.boostType))
            {
                continue;
            }

            string boostAbility = ScriptLocalization.Get(AbilityController.AbilityCollection[boost.boostType].AbilityNameKey);
            // Compares against the snapshot taken before an upgrade, so only boosts the upgrade
            // changed are shown in green.
            bool boostIncreased = CompareArtifactBoostDict(m_prevAbil, m_targetArtifact.abilityBoost, boost.boostType);

            // Raw level above 0 counts as owned; the boost goes in the active list, otherwise it
            // is kept for the inactive section below.
            if (AbilityController.AbilityCollection[boost.boostType].RawLevel > 0)
            {
                AppendBoostText(outStr, "+" + boost.amount + " " + boostAbility + "\n", boostIncreased);
                hasActiveAbilities = true;
                continue;
            }

            inactiveAbilities.Add(boost);
        }

        SetActiveIfDiff(abilityTitle.gameObject, hasActiveAbilities);
        SetActiveIfDiff(abilityEffectText.gameObject, hasActiveAbilities);

        abilityEffectText.text = outStr.ToString();

        outStr = new StringBuilder();
        List<ArtifactController.ArtifactBoostData<SkillType>> inactiveSkills = new List<ArtifactController.ArtifactBoostData<SkillType>>();
        bool hasActiveSkills = false;

        for (int i = 0; i < m_targetArtifact.skillBoostList.Count; ++i)
        {
            var boost = m_targetArtifact.skillBoostList[i];
            string boostLabel = Localizer.GetLocalString(boost.boostType);
            bool boostIncreased = CompareArtifactBoostDict<SkillType>(m_prevSkill, m_targetArtifact.skillBoostDict, boost.boostType);

            // Skill boosts use the unlock state instead of a level to decide active or inactive.
            if (SkillController.IsSkillUnlocked(boost.boostType))
            {
                AppendBoostText(outStr, "+" + boost.amount + " " + boostLabel + "\n", boostIncreased);
                hasActiveSkills = true;
                continue;
            }

            inactiveSkills.Add(boost);
        }

        SetActiveIfDiff(skillTitle.gameObject, hasActiveSkills);
        SetActiveIfDiff(skillEffectText.gameObject, hasActiveSkills);

        skillEffectText.text = outStr.ToString();


        //aggregate data for inactive boosts
        //start with abilities
        outStr = new StringBuilder();

        for(int i = 0; i < inactiveAbilities.Count; ++i)
        {
            var boost = inactiveAbilities[i];
            // Indexing is safe here because only keys found in the collection were added to
            // inactiveAbilities.
            string boostAbility = ScriptLocalization.Get(AbilityController.AbilityCollection[boost.boostType].AbilityNameKey);
            bool boostIncreased = CompareArtifactBoostDict(m_prevAbil, m_targetArtifact.abilityBoost, boost.boostType);

            AppendBoostText(outStr, "+" + boost.amount + " " + boostAbility + "\n", boostIncreased);
        }

        bool hasInactiveAbilities = inactiveAbilities.Count > 0;
        SetActiveIfDiff(inactiveAbilityTitle.gameObject, hasInactiveAbilities);
        SetActiveIfDiff(inactiveAbilityText.gameObject, hasInactiveAbilities);
        inactiveAbilityText.text = outStr.ToString();

        //then skills
        outStr = new StringBuilder();

        for(int i = 0; i < inactiveSkills.Count; ++i)
        {
            var boost = inactiveSkills[i];
            string boostLabel = Localizer.GetLocalString(boost.boostType);
            bool boostIncreased = CompareArtifactBoostDict(m_prevSkill, m_targetArtifact.skillBoostDict, boost.boostType);

            AppendBoostText(outStr, "+" + boost.amount + " " + boostLabel + "\n", boostIncreased);
        }

        bool hasInactiveSkills = inactiveSkills.Count > 0;
        SetActiveIfDiff(inactiveSkillTitle.gameObject, hasInactiveSkills);
        SetActiveIfDiff(inactiveSkillText.gameObject, hasInactiveSkills);
        inactiveSkillText.text = outStr.ToString();


        // The shared inactive title and description show when either inactive list has any
        // entries.
        bool hasInactiveBuffs = hasInactiveAbilities || hasInactiveSkills;
        SetActiveIfDiff(inactiveTitle.gameObject, hasInactiveBuffs);
        SetActiveIfDiff(inactiveDesc.gameObject, hasInactiveBuffs);
    }
    /// <summary>
    /// Used for appending boost text and applying coloring to the sb.
    /// </summary>
    /// <param name="p_sb">The StringBuilder that will receive the Append.</param>
    /// <param name="p_baseString">The text that will be appended to the field.</param>
    /// <param name="p_addColor">Whether the string should have a Increased color applied.</param>
    private void AppendBoostText(StringBuilder p_sb, string p_baseString, bool p_addColor)
    {
        if(p_sb == null)
        {
            return;
        }

        // The closing tag is added only with the opening tag, so uncolored lines carry no stray
        // markup.
        string combinedString = (p_addColor ? "<color=" + ResourceManager.skillGreenHex + ">" : string.Empty) +
            p_baseString +
            (p_addColor ? "</color>" : string.Empty);

        p_sb.Append(combinedString);
    }

    /// <summary>
    /// Used for determining if the new Artifact's Boost was increased or not.
    /// </summary>
    /// <param name="prevDict">The old data to compare against the current data.</param>
    /// <param name="currDict">The new data to be compared against the old data.</param>
    /// <param name="key">The key to compare the dictionaries against.</param>
    /// <returns>True if the Artifact's Boost increased.</returns>
    private bool CompareArtifactBoostDict<T>(Dictionary<T, int> prevDict, Dictionary<T, int> currDict, T key)
    {
        // With no snapshot, for example before any upgrade or after a failed one, nothing is
        // highlighted.
        if (prevDict == null || currDict == null)
        {
            return false;
        }

        // A key missing from either dictionary counts as changed, so a boost the upgrade newly
        // adds is highlighted.
        if (prevDict.ContainsKey(key) && currDict.ContainsKey(key))
        {
            return prevDict[key] != currDict[key];
        }

        return true;
    }

    /// <summary>
    /// The main render function that indicates a sell of the Artifact.
    /// </summary>
    public void OnTrashButton()
    {
        UISimplePopup.CreatePopup_TwoButton("UI_POPUP/ARTIFACT_TRASH_TITLE", "UI_POPUP/ARTIFACT_TRASH_BODY", false, TrashTargetArtifact, null);
    }

    /// <summary>
    /// The main render function that equips or unequips an artifact based on its current state.
    /// </summary>
    public void OnEquipButton()
    {
        bool isEquipped = m_targetArtifact.currState == (int)ArtifactState.ACTIVE;

        if(isEquipped)
        {
            bool couldUnEquip = ArtifactController.instance.UnequipArtifact(m_targetArtifact);
            if(couldUnEquip)
            {
                UpdateView();
                InvokeTrigger(OnUnequipEvent);
            }
            else
            {
                AudioManager.Play(ResourceManager.AudioLabel.GenericError);
            }
        }
        else
        {
            bool canActivate = ArtifactController.instance.EquipArtifact(m_targetArtifact);
            if (canActivate)
            {
                UpdateView();
                InvokeTrigger(OnEquipEvent);
            }
            else if(ArtifactController.instance.GetActiveArtifacts().Count >= ArtifactController.instance.numArtifactSlots && ArtifactController.instance.artifactSlotsUnlocked + 3 < 10)
            {
                int cost = GameBalance.gameBalance.ArtifactSlotRunicCost * (ArtifactController.instance.artifactSlotsUnlocked + 3);
                UISpendRunicPopup.CreateModal("UI_POPUP/SPENDRUNIC_ART_SLOT_TITLE2", "UI_POPUP/SPENDRUNIC_ART_SLOT_BODY2", "AddArtifactSlot", cost, IncreaseSlots, null);
            }
            else
            {
                UISimplePopup.CreatePopup("UI_POPUP/ARTIFACT_MAX_TITLE", "UI_POPUP/ARTIFACT_MAX_BODY2", false, null);
                InvokeTrigger(OnEquipFailEvent);
            }
        }

        // The parent tab is refreshed after every press, including failed ones.
        if(null != parentTab)
        {
            parentTab.PopulateArtifacts();
        }
    }

    /// <summary>
    /// Request to trash the artifact when confirmed.
    /// </summary>
    private void TrashTargetArtifact()
    {
        ArtifactController.instance.TrashArtifact(m_targetArtifact);
        // Null the target before redrawing so the widget falls into the empty-slot view.
        m_targetArtifact = null;
        UpdateView();
            InvokeTrigger(OnTrashEvent);

            if(null != parentTab)
            {
                parentTab.PopulateArtifacts();
            }
    }

    /// <summary>
    /// Request to go through the next unlocked artifact slot when chosen.
    /// </summary>
    private void IncreaseSlots()
    {
        // Unlocks one more slot, then retries the equip that failed for lack of room.
        ArtifactController.instance.RestoreArtifactSlots(ArtifactController.instance.artifactSlotsUnlocked + 1);

        if (ArtifactController.instance.EquipArtifact(m_targetArtifact))
        {
            InvokeTrigger(OnEquipEvent);
        }
           
        if(null != parentTab)
        {
            parentTab.PopulateArtifacts();
        }

        // Only the equip label is redrawn here, not the whole view.
        if(null != equipText)
        {
            bool equipped = m_targetArtifact.currState == (int)ArtifactState.ACTIVE;
        	equipTextLoc.SetTerm(equipped ? "ARTIFACT/ACTION_UNEQUIP" : "ARTIFACT/ACTION_EQUIP");
        }
        
    }

    /// <summary>
    /// Main renderer function for the empty slot button, doesn't do anything by default.
    /// Meant to be used by the tab that contains the widget.
    /// </summary>
    public void OnEmptySlotButton()
    {
        //Do nothing
    }

    /// <summary>
    /// Main renderer function showing a popup with the artifact's info data.
    /// </summary>
    public void ShowInfoPopup()
    {
        UIScreenManager.Instance.Show("ArtifactInfoPopup");
        var sc = UIScreenManager.Instance.GetScreenComponent<UIScreenManager.UIScreen>();

        var artifactWidget = sc.gameObject.GetComponent<UIArtifactWidget>();

        if(artifactWidget != null)
        {
            // Writes the private field of the popup's own widget directly, so the popup is not
            // subscribed to this artifact's changes.
            artifactWidget.m_targetArtifact = m_targetArtifact;
            artifactWidget.UpdateView();

            // Opening the info view clears the "new" flag, redraws this card and has the
            // controller recount new items.
            m_targetArtifact.isNew = false;
            UpdateView();
            ArtifactController.instance.CheckForNewStatus();
        }
    }

    /// <summary>
    /// Asks the player to confirm upgrading the artifact, showing the upgrade cost.
    /// </summary>
    public void OnUpgradeButton()
    {
        UISimplePopup.CreatePopup_TwoButton("UI_POPUP/ARTIFACT_UPGRADE_TITLE", "UI_POPUP/ARTIFACT_UPGRADE_BODY", false, OnUpgradeConfirm, null, 
            string.Empty, string.Empty, true, false, Localizer.NUM_KEY, m_targetArtifact.UpgradeDustCost.ToString());
    }

    /// <summary>
    /// Asks the player to confirm rerolling the artifact, showing the reroll cost.
    /// </summary>
    public void OnRerollButton()
    {
        UISimplePopup.CreatePopup_TwoButton("UI_POPUP/ARTIFACT_REROLL_TITLE", "UI_POPUP/ARTIFACT_REROLL_BODY", false, OnRerollConfirm, null, 
            string.Empty, string.Empty, true, false, Localizer.NUM_KEY, m_targetArtifact.RerollDustCost.ToString());
    }

    /// <summary>
    /// Attempt the actual upgrade after popup confirmation while caching the current Artifact data.
    /// </summary>
    private void OnUpgradeConfirm()
    {
        // Snapshot the boosts before upgrading so UpdateView can highlight what the upgrade
        // changed.
        m_prevAbil = new Dictionary<AbilityType, int>(m_targetArtifact.abilityBoost);
        m_prevSkill = new Dictionary<SkillType, int>(m_targetArtifact.skillBoostDict);

        if (m_targetArtifact.TryUpgradeLevel())
        {
            UpdateView();
            InvokeTrigger(OnUpgradeEvent);

            if (null != parentTab)
            {
                parentTab.PopulateArtifacts();
            }
        }
        else
        {
            // On failure the snapshot is cleared so no stale highlight shows on later redraws.
            m_prevAbil = null;
            m_prevSkill = null;
            AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds);
        }
    }

    /// <summary>
    /// Attempt to reroll after popup confirmation.
    /// </summary>
    private void OnRerollConfirm()
    {
        // A reroll takes no snapshot, so highlights left from an earlier upgrade still compare
        // against that upgrade's old values.
        if (m_targetArtifact.TryRerollStats())
        {
            UpdateView();
            InvokeTrigger(OnRerollEvent);

            if (null != parentTab)
            {
                parentTab.PopulateArtifacts();
            }
        }
        else
        { 
            AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds);
        }
    }

    /// <summary>
    /// Creates the BaseEventData that is required by MonoBehavior events to be sent out to the proper parties.
    /// </summary>
    /// <param name="trigger"></param>
    private void InvokeTrigger(EventTrigger.TriggerEvent trigger)
    {
        BaseEventData baseData = new BaseEventData(EventSystem.current);
        // Listeners get this widget as the selected object so they can tell which card fired.
        baseData.selectedObject = this.gameObject;
        trigger.Invoke(baseData);
    }

    /// <summary>
    /// Replacement for feeding ArtifactData directly.
    /// </summary>
    /// <param name="p_target"></param>
    public void SetTargetArtifact(ArtifactData p_target)
    {
        if(m_targetArtifact != null)
        {
            // Move the change subscription from the old artifact to the new one; a null target
            // leaves the widget with no subscription.
            m_targetArtifact.OnArtifactChange-= UpdateView;
        }

        m_targetArtifact = p_target;

        if(m_targetArtifact != null)
        {
            m_targetArtifact.OnArtifactChange += UpdateView;
        }
    }

    /// <summary>
    /// Only runs a SetActive if the states differ from one another.
    /// </summary>
    /// <param name="go">The GameObject to update.</param>
    /// <param name="setActive">The new active state.</param>
    private void SetActiveIfDiff(GameObject go, bool setActive)
    {
        if(go.activeSelf != setActive)
        {
            go.SetActive(setActive);
        }
    }

    /// <summary>
    /// Event that gets sent out when an artifact gets trashed.
    /// </summary>
    public EventTrigger.TriggerEvent OnTrashEvent;
    /// <summary>
    /// Event that gets sent out when an artifact gets equipped.
    /// </summary>
    public EventTrigger.TriggerEvent OnEquipEvent;
    /// <summary>
    /// Event that gets sent out when equipping failed.
    /// </summary>
    public EventTrigger.TriggerEvent OnEquipFailEvent;
    /// <summary>
    /// Event that gets sent out when an artifact gets unequipped.
    /// </summary>
    public EventTrigger.TriggerEvent OnUnequipEvent;
    /// <summary>
    /// Event that gets sent out when an artifact gets upgraded.
    /// </summary>
    public EventTrigger.TriggerEvent OnUpgradeEvent;
    /// <summary>
    /// Event that gets sent out when an artifact gets rerolled.
    /// </summary>
    public EventTrigger.TriggerEvent OnRerollEvent;

    /// <summary>
    /// Whether to update the boost text fields or not.
    /// Ostensibly allows us to reuse parts of the UI without the artifact being highlighted in the UI.
    /// </summary>
    public bool doShowEffects = true;
}
