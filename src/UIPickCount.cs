/*
 * Each frame writes the pick total and the picks-per-second text, and switches both labels between
 * styles driven by flags on ResourceManager.mainGUI. Start records the labels' starting sizes and
 * derives the larger and smaller variants from them. Sizes and colours are rewritten only when the
 * state changes.
 */
using UnityEngine;
using TMPro;

public class UIPickCount : MonoBehaviour
{
    private enum PPSState { Normal, Pulse, Highlight, Subtract }

    public const string picksAppend = " picks";

    // Number of picks or pps counter
    public TextMeshProUGUI picksText;
    public TextMeshProUGUI ppsText;
    public RectTransform ppsTextRect;
    public Color ppsNormalColor;
    public Color ppsBigColor;
    
    private Vector2 ppsNormalSize;
    private Vector2 ppsBigSize;
    private Vector2 ppsSmallSize;

    private Vector2 picksNormalSize;
    private Vector2 picksSmallSize;

    /// <summary>
    /// This starts as Normal, the enum default, so no restyle happens until another state is
    /// entered.
    /// </summary>
    private PPSState m_ppsState;

    void Start()
    {
        ppsNormalSize = ppsTextRect.sizeDelta;
        ppsBigSize = new Vector2(ppsNormalSize.x, ppsNormalSize.y * 1.3f);
        ppsSmallSize = new Vector2(ppsNormalSize.x, ppsNormalSize.y * 0.8f);

        picksNormalSize = picksText.rectTransform.sizeDelta;
        // This is 1.4 times the normal height, so a height of 40 becomes 56.
        picksSmallSize = new Vector2(picksNormalSize.x, picksNormalSize.y * 1.4f);
    }

    void Update()
    {
        picksText.text = CreatePicksString(GameData.currentPicks);

        PPSState newState = PPSState.Normal;

        // The flags are checked in priority order: the multiplier beats the pulse, which beats the
        // red pulse.
        if (ResourceManager.mainGUI.ppsMultiplierEnabled)
        {
            newState = PPSState.Highlight;
        }
        else if (ResourceManager.mainGUI.ppsTextPulse)
        {
            newState = PPSState.Pulse;
        }
        else if (ResourceManager.mainGUI.ppsRedPulse)
        {
            newState = PPSState.Subtract;
        }

        if (m_ppsState != newState)
        {
            m_ppsState = newState;

            switch(newState)
            {
                // Only Normal resets the picks label, so the red, resized picks label set by
                // Subtract stays that way through Highlight or Pulse. Subtract likewise leaves an
                // enlarged pps label as it is.
                case PPSState.Normal:
                    ppsTextRect.sizeDelta = ppsNormalSize;
                    ppsText.color = ppsNormalColor;

                    picksText.color = Color.white;
                    picksText.rectTransform.sizeDelta = picksNormalSize;

                    break;
                case PPSState.Highlight:
                    ppsTextRect.sizeDelta = ppsBigSize;
                    ppsText.color = ppsBigColor;
                    break;
                case PPSState.Pulse:
                    ppsTextRect.sizeDelta = ppsBigSize;
                    ppsText.color = ppsBigColor;
                    break;
                case PPSState.Subtract:
                    picksText.rectTransform.sizeDelta = picksSmallSize;
                    picksText.color = Color.red;
                    break;
            }
        }

        ppsText.text = GameData.picksPStext;
    }

    public static string CreatePicksString(double picks)
    {
        // This uses the current culture's group separators and rounds away the fraction.
        string pickText = string.Format("{0:n0}", picks);

        // For example, 999,999,999,999,999 is exactly 19 characters and stays as it is, while
        // 1,000,000,000,000,000 has 21 characters and switches to the suffixed form.
        if (pickText.Length > 19)
        {
            pickText = GUIUtil.SuffixifyDoubleWithComma(picks);
        }

		pickText += picksAppend;

		return pickText;
    }
}
