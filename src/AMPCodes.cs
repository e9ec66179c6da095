using System;
using System.Collections;
using Fentetix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Redeem codes. A few special codes are handled on the device; every other code goes to the
/// studio API, which answers with the item it grants ("chest", "runic" or a block name) and how
/// many, or refuses the code.
/// </summary>
public static class AMPCodes
{
	// Typed in the code popup during an egg hunt, it reveals the egg hidden there.
	const string EGG_CODE = "EGG";

	/// <summary>
	/// True when the code was a special one and has been handled here, with no server call.
	/// </summary>
	public static bool SpecialCodeCheck(string code)
	{
		if (string.Equals(code.Trim(), EGG_CODE, StringComparison.OrdinalIgnoreCase)
			&& GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.AmpCode))
		{
			UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.AmpCode);
			return true;
		}
		return false;
	}

	/// <summary>
	/// onResult gets the server's answer (true: the item was granted); onFail runs when the server
	/// could not be reached.
	/// </summary>
	public static void RedeemCode(string code, Action<bool> onResult, Action onFail)
	{
		ResourceManager.gameLogic.StartCoroutine(RedeemRoutine(code.Trim(), onResult, onFail));
	}

	static IEnumerator RedeemRoutine(string code, Action<bool> onResult, Action onFail)
	{
		string player = GameData.playfabID ?? string.Empty;
		string time = AmpApi.GetTimestamp();
		string url = string.Format(AmpApi.AmpCodePath, AmpApi.PROJECT_NAME, Uri.EscapeDataString(player), Uri.EscapeDataString(code));

		using (UnityWebRequest request = UnityWebRequest.Get(url))
		{
			request.SetRequestHeader(AmpApi.HEADER_TIME, time);
			request.SetRequestHeader(AmpApi.HEADER_AUTH, Encryption.GenerateSHA256HashFromSalt(time + player));
			yield return request.SendWebRequest();

			if (request.isNetworkError)
			{
				if (onFail != null)
					onFail();
				yield break;
			}

			bool granted = false;
			if (request.responseCode == 200)
			{
				JObject answer = JObject.Parse(request.downloadHandler.text);
				string item = (string)answer[AmpApi.AMP_ITEM];
				int quantity = (int?)answer["quantity"] ?? 1;
				granted = AwardItem(item, quantity);
				if (granted)
					AppEventsLogger.LogAmpCodeRedemption(item, code, quantity);
			}
			else
			{
				Debug.Log("AMP code refused: " + request.GetResponseHeader(AmpApi.HEADER_ERROR));
			}

			if (onResult != null)
				onResult(granted);
		}
	}

	static bool AwardItem(string item, int quantity)
	{
		if (item == "chest")
		{
			for (int i = 0; i < quantity; i++)
				ChestController.instance.StartChestOpen(ChestSize.ampcode, i > 0, true);
			return true;
		}
		if (item == "runic")
		{
			RunicDust.Award(quantity, RunicDust.RunicRewardOrigins.Other);
			return true;
		}
		BlockIndex block;
		if (Enum.TryParse(item, true, out block))
		{
			GameData.AddBlockToInventory(block, quantity);
			return true;
		}
		return false;
	}
}
