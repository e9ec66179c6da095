/*
 * Builds the ability tab: one row of buttons for the equipped slots and a scroll list for every
 * ability that is not equipped, all drawn from one pooled button prefab. FirstActivate creates the
 * pool and the initial buttons. Activate reassigns their abilities on each later opening, reusing
 * or adding scroll buttons as the equipped set changes. SetState pushes one of three visual modes
 * to every button. Buttons hold parentTab so they can call back into this tab.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class UIAbilityTab : UISubcanvas
{
    public enum AbilityTabState
    {
        Normal,
        Replacing,
        Start
    }

    public LayoutGroup equippedAbilityLayout;
    public LayoutGroup scrollviewLayout;
    public GameObject abilityButtonPrototype;
    public UIAbilityButtonv3 replacingAbilityButton;

	/// <summary>
	/// Holds one button per entry of AbilityController.AbilitiesEquipped, in slot order. Activate
	/// indexes both by the same i.
	/// </summary>
	private List<UIAbilityButtonv3> m_equippedButtons = new List<UIAbilityButtonv3>();
    private List<UIAbilityButtonv3> m_scrollviewButtons = new List<UIAbilityButtonv3>();
    /// <summary>
    /// Written only through SetState; read by the buttons through state.
    /// </summary>
    private AbilityTabState m_tabState;

    public AbilityTabState state
    {
        get { return m_tabState; }
    }

    protected override void FirstActivate()
    {
        base.FirstActivate();

        // The pool is sized to the number of abilities in the collection.
        int poolSize = AbilityController.AbilityCollection.Values.Count;
        M8.PoolController.CreatePool("UIAbilityButton").AddType(abilityButtonPrototype.transform, poolSize, poolSize);

        for (int i = 0; i < AbilityController.AbilitiesEquipped.Length; i++)
        {
            UIAbilityButtonv3 abilityButton = SpawnButton(equippedAbilityLayout.transform);
            abilityButton.targetAbility = AbilityController.AbilitiesEquipped[i];
            abilityButton.UpdateView();
            m_equippedButtons.Add(abilityButton);
        }

        foreach (AbilityType type in AbilityController.AbilityCollection.Keys)
        {
            Ability ability = AbilityController.AbilityCollection[type];
            // IndexOf returns -1 when the ability is in no equipped slot, so only unequipped
            // abilities get a scroll button.
            int abilityIndex = System.Array.IndexOf(AbilityController.AbilitiesEquipped, ability);
            if (abilityIndex == -1)
            {
                UIAbilityButtonv3 abilityButton = SpawnButton(scrollviewLayout.transform);
                abilityButton.targetAbility = ability;
                abilityButton.UpdateView();
                m_scrollviewButtons.Add(abilityButton);
            }
        }
        UpdateView();
    }

    protected override void Activate()
    {
        base.Activate();
        UpdateView();

        // Equipped buttons are retargeted to the current loadout because the equipped abilities
        // may have changed since the last activation.
        for (int i = 0; i < m_equippedButtons.Count; i++)
        {
            m_equippedButtons[i].targetAbility = AbilityController.AbilitiesEquipped[i];
            m_equippedButtons[i].UpdateView();
            m_equippedButtons[i].OnActivate();
        }

        // slotIndex counts the unequipped abilities and is also the next scroll button to reuse.
        // Extra buttons are spawned only when that count exceeds the buttons already made.
        int slotIndex = 0;
        foreach (AbilityType type in AbilityController.AbilityCollection.Keys)
        {
            Ability ability = AbilityController.AbilityCollection[type];
            int abilityIndex = System.Array.IndexOf(AbilityController.AbilitiesEquipped, ability);
            if (abilityIndex == -1)
            {
                UIAbilityButtonv3 scrollviewButton;
                if (slotIndex < m_scrollviewButtons.Count)
                {
                    scrollviewButton = m_scrollviewButtons[slotIndex];
                }
                else
                {
                    scrollviewButton = SpawnButton(scrollviewLayout.transform);
                    m_scrollviewButtons.Add(scrollviewButton);
                }

                scrollviewButton.targetAbility = ability;
                scrollviewButton.UpdateView();

                slotIndex++;
            }
        }

        // Only the first slotIndex scroll buttons stay active. For example, with 5 abilities and 2
        // equipped, slotIndex ends at 3, so a fourth button left from an earlier layout is hidden.
        // SetActive is called only when the state actually changes.
        for (int i = 0; i < m_scrollviewButtons.Count; i++)
        {
            m_scrollviewButtons[i].OnActivate();
            bool prev = m_scrollviewButtons[i].gameObject.activeSelf;
            bool next = i < slotIndex;
            if (prev != next)
                m_scrollviewButtons[i].gameObject.SetActive(next);
        }
    }

    public void UpdateView()
    {
        // Equipped buttons beyond the unlocked slot count are hidden but keep their targets. The
        // Min guard keeps the retargeting loop inside both the array and the list.
        int numEquipSlots = AbilityController.CurrentAbilitySlotsUnlocked;
        for (int i = 0; i < m_equippedButtons.Count; i++)
        {
            m_equippedButtons[i].gameObject.SetActive(i < numEquipSlots);
        }

        for (int i = 0, length = Mathf.Min(AbilityController.AbilitiesEquipped.Length, m_equippedButtons.Count); i < length; i++)
        {
            m_equippedButtons[i].targetAbility = AbilityController.AbilitiesEquipped[i];
            
        }

        // Every refresh resets the buttons to the Start state before redrawing them.
        SetState(AbilityTabState.Start);
        UpdateButtons(m_equippedButtons);
        UpdateButtons(m_scrollviewButtons);
    }

    void UpdateButtons(List<UIAbilityButtonv3> p_list)
    {
        for (int i = 0; i < p_list.Count; i++)
        {
            p_list[i].UpdateView();
        }
    }

    /// <summary>
    /// Replacing makes the equipped buttons wobble and disables the scroll list, so only an
    /// equipped slot can be chosen as the one to swap out.
    /// </summary>
    public void SetState(AbilityTabState p_state)
    {
        m_tabState = p_state;
        switch (m_tabState)
        {
            case AbilityTabState.Start:
                for (int i = 0; i < m_equippedButtons.Count; i++)
                {
                    m_equippedButtons[i].SetStartState();
                }

                for (int i = 0; i < m_scrollviewButtons.Count; i++)
                {
                    m_scrollviewButtons[i].SetStartState();
                }
                break;
            case AbilityTabState.Normal:
                for (int i = 0; i < m_equippedButtons.Count; i++)
                {
                    m_equippedButtons[i].SetNormalState();
                }

                for (int i = 0; i < m_scrollviewButtons.Count; i++)
                {
                    m_scrollviewButtons[i].SetNormalState();
                }
                break;
            case AbilityTabState.Replacing:
                for (int i = 0; i < m_equippedButtons.Count; i++)
                {
                    m_equippedButtons[i].SetWobbleState();
                }

                for (int i = 0; i < m_scrollviewButtons.Count; i++)
                {
                    m_scrollviewButtons[i].SetDisabledState();
                }
                break;
        }
    }

    UIAbilityButtonv3 SpawnButton(Transform p_parentTransform)
    {
        Transform buttonTransform = M8.PoolController.Spawn("UIAbilityButton", abilityButtonPrototype.name, abilityButtonPrototype.name, p_parentTransform);
        UIAbilityButtonv3 abilityButton = buttonTransform.GetComponent<UIAbilityButtonv3>();
        abilityButton.parentTab = this;
        return abilityButton;
    }

    /// <summary>
    /// Looks only in the scroll list, so it returns null when Drill is equipped or absent.
    /// </summary>
    public UIAbilityButtonv3 GetDrillButton()
    {
        foreach (UIAbilityButtonv3 button in m_scrollviewButtons)
        {
            if(button.targetAbility.CurrentAbility == AbilityType.Drill)
                return button;
        }

        return null;
    }

    /// <summary>
    /// Prefers an empty equipped slot. Otherwise it returns the first equipped slot not holding
    /// Drill, and null if every slot holds Drill.
    /// </summary>
    public UIAbilityButtonv3 GetFirstEquipButton()
    {
        if (m_equippedButtons != null)
        {
            foreach (UIAbilityButtonv3 button in m_equippedButtons)
            {
                if (button.targetAbility == null)
                {
                    return button;
                }
            }

            foreach (UIAbilityButtonv3 button in m_equippedButtons)
            {
                if (button.targetAbility != null && button.targetAbility.CurrentAbility != AbilityType.Drill)
                {
                    return button;
                }
            }
        }


        return null;
    }
}
