using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// An ability card of the ability tab, either in an equip slot (under the tab's
/// equippedAbilityLayout, its sibling index being the slot) or in the list of the others. Pressing
/// an unlocked card of the list picks it (the tab shows it on replacingAbilityButton and makes the
/// slots wobble); pressing a wobbling slot then equips it there, the slot's old ability taking the
/// list card's place. Any other press shows the ability's info.
/// </summary>
public class UIAbilityButtonv3 : MonoBehaviour
{
    enum ButtonState
    {
        Start,
        Normal,
        Wobble,
        Disabled
    }

    public Ability targetAbility;
    public UIAbilityTab parentTab;

    public Image icon;
    public TextMeshProUGUI levelText;
    public GameObject lockedRoot;
    public GameObject emptyRoot;
    public GameObject newRoot;
    public Button button;

    private ButtonState m_state = ButtonState.Start;
    // The list card whose ability is being placed in a slot.
    private static UIAbilityButtonv3 s_sourceButton;

    public void OnActivate()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        bool empty = targetAbility == null;
        emptyRoot.SetActive(empty);
        icon.enabled = !empty;
        if (empty)
        {
            lockedRoot.SetActive(false);
            newRoot.SetActive(false);
            levelText.text = string.Empty;
            return;
        }

        icon.sprite = targetAbility.AbilityIcon;
        lockedRoot.SetActive(!targetAbility.IsUnlocked());
        newRoot.SetActive(targetAbility.IsNew);
        levelText.text = targetAbility.IsUnlocked() ? targetAbility.RawLevel.ToString() : string.Empty;
    }

    public void SetStartState()
    {
        SetState(ButtonState.Start);
    }

    public void SetNormalState()
    {
        SetState(ButtonState.Normal);
    }

    public void SetWobbleState()
    {
        SetState(ButtonState.Wobble);
    }

    public void SetDisabledState()
    {
        SetState(ButtonState.Disabled);
    }

    void SetState(ButtonState state)
    {
        m_state = state;
        button.interactable = state != ButtonState.Disabled;
        transform.localScale = state == ButtonState.Wobble ? new Vector3(1.05f, 1.05f, 1f) : Vector3.one;
    }

    public void OnButtonClick()
    {
        if (parentTab == null)
        {
            return;
        }

        bool inSlot = transform.parent == parentTab.equippedAbilityLayout.transform;
        if (parentTab.state == UIAbilityTab.AbilityTabState.Replacing)
        {
            if (inSlot && m_state == ButtonState.Wobble && s_sourceButton != null)
            {
                Ability replaced = targetAbility;
                if (AbilityController.EquipAbility(parentTab.replacingAbilityButton.targetAbility, transform.GetSiblingIndex()))
                {
                    s_sourceButton.targetAbility = replaced;
                    if (replaced == null)
                    {
                        s_sourceButton.gameObject.SetActive(false);
                    }
                }
            }

            s_sourceButton = null;
            parentTab.replacingAbilityButton.gameObject.SetActive(false);
            parentTab.UpdateView();
            return;
        }

        if (targetAbility == null)
        {
            return;
        }

        if (!inSlot && targetAbility.IsUnlocked())
        {
            s_sourceButton = this;
            parentTab.replacingAbilityButton.targetAbility = targetAbility;
            parentTab.replacingAbilityButton.UpdateView();
            parentTab.replacingAbilityButton.gameObject.SetActive(true);
            parentTab.SetState(UIAbilityTab.AbilityTabState.Replacing);
        }
        else
        {
            ResourceManager.PopupViewController.ShowPopup(new AbilityInfoPopup(targetAbility), true);
        }
    }
}
