/*
 * Shows the ender pearl balance string, refreshes it on each CurrencyUpdated while enabled, and
 * updates immediately on enable.
 */
using TMPro;
using UnityEngine;

public class UIEnderPearl : MonoBehaviour
{
	public TextMeshProUGUI displayText;

	private void OnEnable()
	{
		EnderPearls.CurrencyUpdated += UpdateCount;
		UpdateCount();
	}

	private void OnDisable()
	{
		EnderPearls.CurrencyUpdated -= UpdateCount;
	}

	public void UpdateCount()
	{
		displayText.text = EnderPearls.UIstring;
	}
}
