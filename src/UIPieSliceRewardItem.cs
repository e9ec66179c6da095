/*
 * Holds UI references for one reward entry on a pie slice.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class UIPieSliceRewardItem : MonoBehaviour {

	public Image img;
	public TextMeshProUGUI text;
	public Image glowRarity;
	public string rarityString;
}
