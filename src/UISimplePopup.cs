/*
 * Builds every variant through Create, which shows the screen through UIScreenManager, finds the
 * component from the top of the stack down, sets the title and body terms, hides both cost icons
 * and shows the cancel button only for two-button popups. The public factories then adjust button
 * terms, cost icons and one body parameter. The confirm and cancel handlers read their stored
 * action, close the popup, and then run the action.
 */
using System;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Generic uGUI message or confirm modal: title and body are I2 terms; the buttons call the given
/// actions after closing the popup.
/// </summary>
public class UISimplePopup : UIScreenManager.UIScreen
{
    public const string PrefabScreenName = "UISimplePopup";

    public Localize titleLoc;
    public Localize bodyLoc;
    // On the body's object, so the body's {[NAME]} parameters are filled in.
    public LocalizationParamsManager bodyLocParams;
    public Localize confirmLoc;
    public Localize cancelLoc;
    public GameObject cancelButtonRoot;
    // Cost icons beside the confirm button.
    public GameObject dustCostIcon;
    public GameObject runicCostIcon;

    private Action m_onConfirm;
    private Action m_onCancel;

    public static void CreatePopup(string titleKey, string bodyKey, bool playErrorSound = true, Action onClose = null)
    {
        // The single-button popup stores onClose as its confirm action, and its cancel action is
        // null.
        Create(titleKey, bodyKey, playErrorSound, false, onClose, null);
    }

    public static void CreatePopupWithParam(string titleKey, string bodyKey, string paramName, string paramValue)
    {
        UISimplePopup popup = Create(titleKey, bodyKey, true, false, null, null);
        // The parameter is set after Create returns, on the body's parameters component.
        popup.bodyLocParams.SetParameterValue(paramName, paramValue, true);
    }

    /// <summary>
    /// Empty button terms keep the prefab's own button texts.
    /// </summary>
    public static void CreatePopup_TwoButton(string titleKey, string bodyKey, bool playErrorSound, Action onConfirm, Action onCancel,
        string confirmTerm = "", string cancelTerm = "", bool showDustCost = false, bool showRunicCost = false,
        string paramName = null, string paramValue = null)
    {
        UISimplePopup popup = Create(titleKey, bodyKey, playErrorSound, true, onConfirm, onCancel);

        if (!string.IsNullOrEmpty(confirmTerm))
        {
            popup.confirmLoc.SetTerm(confirmTerm);
        }
        if (!string.IsNullOrEmpty(cancelTerm))
        {
            popup.cancelLoc.SetTerm(cancelTerm);
        }

        // Create has already hidden both icons, so these calls only turn on the ones asked for.
        popup.dustCostIcon.SetActive(showDustCost);
        popup.runicCostIcon.SetActive(showRunicCost);

        // Without a parameter name the body keeps its parameters as they are; a null paramValue is
        // still passed through when a name is given.
        if (!string.IsNullOrEmpty(paramName))
        {
            popup.bodyLocParams.SetParameterValue(paramName, paramValue, true);
        }
    }

    private static UISimplePopup Create(string titleKey, string bodyKey, bool playErrorSound, bool twoButton, Action onConfirm, Action onCancel)
    {
        // If a UISimplePopup is already open, Show brings that screen back to the top instead of
        // making a new one. Its actions and terms are then overwritten.
        UIScreenManager.Instance.Show(PrefabScreenName);
        UISimplePopup popup = UIScreenManager.Instance.GetScreenComponent<UISimplePopup>();

        popup.m_onConfirm = onConfirm;
        popup.m_onCancel = onCancel;
        popup.titleLoc.SetTerm(titleKey);
        popup.bodyLoc.SetTerm(bodyKey);
        // A one-button popup hides the cancel button, so only the confirm action can run.
        popup.cancelButtonRoot.SetActive(twoButton);
        popup.dustCostIcon.SetActive(false);
        popup.runicCostIcon.SetActive(false);

        if (playErrorSound)
        {
            AudioManager.Play(ResourceManager.AudioLabel.GenericError, 0);
        }

        return popup;
    }

    public void OnConfirmButton()
    {
        // Closed first, so the action may show another popup.
        Action action = m_onConfirm;
        RemoveSelf();
        if (action != null)
        {
            action();
        }
    }

    public void OnCancelButton()
    {
        Action action = m_onCancel;
        RemoveSelf();
        if (action != null)
        {
            action();
        }
    }
}
