using System;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Asks the player to spend Runic on something. Confirming with enough Runic spends it and calls
/// onSpend; without enough, it offers the Runic store instead.
/// </summary>
public class UISpendRunicPopup : UIScreenManager.UIScreen
{
    public const string PrefabScreenName = "UISpendRunicPopup";

    private const string buyMoreTitleTerm = "UI_POPUP/SPENDRUNIC_BUYMORE_TITLE";
    private const string buyMoreBodyTerm = "UI_POPUP/SPENDRUNIC_BUYMORE_BODY";

    public Localize titleLoc;
    // On the title's object, so the title's {[NAME]} parameters are filled in.
    public LocalizationParamsManager titleTextLocParams;
    public Localize bodyLoc;
    public TextMeshProUGUI costText;

    private string m_purchaseType;
    private int m_cost;
    private Action m_onSpend;
    private Action m_onCancel;
    private bool m_spendRunic;
    private bool m_buyMoreIfShort;

    /// <summary>
    /// purchaseType names the spend for the records. With spendRunic false the popup only
    /// confirms: onSpend spends the Runic itself. With buyMoreIfShort false a short balance only
    /// plays the insufficient funds sound.
    /// </summary>
    public static void CreateModal(string titleKey, string bodyKey, string purchaseType, int cost, Action onSpend, Action onCancel,
        bool spendRunic = true, bool buyMoreIfShort = true)
    {
        UIScreenManager.Instance.Show(PrefabScreenName);
        UISpendRunicPopup popup = UIScreenManager.Instance.GetScreenComponent<UISpendRunicPopup>();

        popup.m_purchaseType = purchaseType;
        popup.m_cost = cost;
        popup.m_onSpend = onSpend;
        popup.m_onCancel = onCancel;
        popup.m_spendRunic = spendRunic;
        popup.m_buyMoreIfShort = buyMoreIfShort;

        popup.titleLoc.SetTerm(titleKey);
        popup.bodyLoc.SetTerm(bodyKey);
        popup.costText.text = cost.ToString();
    }

    /// <summary>
    /// Tells the player how much Runic is missing and offers the Runic tab of the store.
    /// </summary>
    public static void CreateBuyMorePopup(int cost)
    {
        int missing = Mathf.Max(0, cost - RunicDust.GetCount());
        UISimplePopup.CreatePopup_TwoButton(buyMoreTitleTerm, buyMoreBodyTerm, true, ShowRunicStore, null,
            string.Empty, string.Empty, false, true, Localizer.NUM_KEY, missing.ToString());
    }

    private static void ShowRunicStore()
    {
        UIScreenManager.Instance.Show("StoreScreen");
        // Tab 2 of the store is the Runic tab.
        UITabbedWindow twScreen = UIScreenManager.Instance.GetScreenComponent<UITabbedWindow>();
        if (null != twScreen)
        {
            twScreen.ShowTabIndex(2);
        }
    }

    public void OnSpendButton()
    {
        RemoveSelf();

        if (m_spendRunic)
        {
            if (RunicDust.GetCount() < m_cost)
            {
                if (m_buyMoreIfShort)
                {
                    CreateBuyMorePopup(m_cost);
                }
                else
                {
                    AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds, 0);
                }
                return;
            }

            if (!GameData.AttemptToSpendCurrency(new ItemCost(BlockIndex.Runic, m_cost), m_purchaseType))
            {
                return;
            }
        }

        if (m_onSpend != null)
        {
            m_onSpend();
        }
    }

    public void OnCancelButton()
    {
        RemoveSelf();

        if (m_onCancel != null)
        {
            m_onCancel();
        }
    }
}
