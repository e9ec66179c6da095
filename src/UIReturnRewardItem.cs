/*
 * Holds UI references for one reward block entry, including a CanvasGroup for fading it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIReturnRewardItem : MonoBehaviour
{
	public TextMeshProUGUI blockText;
	public TextMeshProUGUI countText;

	public Localize blockTextLoc;
	public Image blockImage;

	public CanvasGroup alphaGroup;
}
