/*
 * Offers a one-time free runic dust gift whose amount comes from game balance, hiding itself once
 * it has been claimed.
 */
using TMPro;
using UnityEngine;

public class UIRunicStoreGift : MonoBehaviour
{
    public TextMeshProUGUI AmountText;

    void OnEnable()
    {
        AmountText.text = GameBalance.gameBalance.RunicCount_Free.ToString();

		if( GameData.tutorialRunicClaimed )
			gameObject.SetActive( false );
    }

    public void OnButtonPress()
    {
        // The flag is set after awarding so the button stays hidden on later enables.
        RunicDust.Award(GameBalance.gameBalance.RunicCount_Free, RunicDust.RunicRewardOrigins.Other);
        GameData.tutorialRunicClaimed = true;
        gameObject.SetActive(false);
    }
}
