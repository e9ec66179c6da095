using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#if HAS_I2_LOCALIZATION
using I2.Loc;
using static I2.Loc.ScriptLocalization;
#endif

public class UIEventExpiringModal : UIScreenManager.UIScreen
{
    private const string dayTerm = "UI_POPUP/EVENTEXPIRE_DAY";
    private const string daysTerm = "UI_POPUP/EVENTEXPIRE_DAYS";

    public RectTransform PopupRect;
#if HAS_I2_LOCALIZATION
    public Localize EventNameLoc;
    public Localize DaysRemainLoc;
    public LocalizationParamsManager DaysRemaininLocParam;
#endif
    public Image EventImg;

    public static void CreateModal(SpecialEvent eventExpiring, int daysRemaining)
    {
        UIScreenManager.Instance.Show("UIEventExpiringModal");

        var eventExpiringModal = UIScreenManager.Instance.GetScreenComponent<UIEventExpiringModal>();
        eventExpiringModal.Initalize(eventExpiring, daysRemaining);
    }

    public void Initalize(SpecialEvent eventExpiring, int daysRemaining)
    {
        StopAllCoroutines();

#if HAS_I2_LOCALIZATION
        EventNameLoc.SetTerm(Localizer.GetTermKey(eventExpiring));

        if (daysRemaining > 1)
        {
            DaysRemainLoc.SetTerm(daysTerm);
            DaysRemaininLocParam.SetParameterValue(Localizer.NUM_KEY, daysRemaining.ToString(), true);
        }
        else
        {
            DaysRemainLoc.SetTerm(dayTerm);
        }
#endif

        if (GameData.activeSeasonImage != null)
        {
            EventImg.sprite = GameData.activeSeasonImage;
        }

        if (GUIextensions.IsLandscape)
            PopupRect.anchoredPosition = new Vector2(Screen.width * 0.6f / 2f - PopupRect.sizeDelta.x / 2f, PopupRect.anchoredPosition.y);

        StartCoroutine(DismissModal(5f));
    }

    public void ModalClicked()
    {
        StopAllCoroutines();

        Hide();
        RemoveSelf();
    }

    IEnumerator DismissModal(float delay)
    {
        yield return new WaitForSeconds(delay);

        Hide();
        RemoveSelf();
    }
}
