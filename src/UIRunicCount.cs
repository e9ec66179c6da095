/*
 * Mirrors the runic dust total into a text field while enabled and opens the store screen on a
 * chosen tab when asked.
 */
using TMPro;
using UnityEngine;

public class UIRunicCount : MonoBehaviour
{
    public TextMeshProUGUI targetText;

    void OnEnable()
    {
        // Removing first avoids a duplicate subscription; the immediate call shows the current
        // value without waiting for an update.
        RunicDust.CurrencyUpdated -= UpdateRunic;
        RunicDust.CurrencyUpdated += UpdateRunic;

        UpdateRunic();
    }

    void OnDisable()
    {
        RunicDust.CurrencyUpdated -= UpdateRunic;
    }

    void UpdateRunic()
    {
        if (null != targetText)
        {
            targetText.text = RunicDust.UIstring;
        }
    }

    public void ShowRunicStore()
    {
		UIScreenManager.Instance.Show("StoreScreen");
		UITabbedWindow twScreen = UIScreenManager.Instance.GetScreenComponent<UITabbedWindow>();
		if( null != twScreen )
			twScreen.ShowTabIndex( 2 );

    }
}
