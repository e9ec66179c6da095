/*
 * Owns the UI canvas and spawns popups and modals from serialized prefabs as children of its own
 * transform. Awake keeps the first instance and destroys any later one. The static methods all go
 * through _instance, so one must have awoken before any of them is called. Prefabs whose scripts
 * need data are initialised right after Instantiate.
 */
using System;
using UnityEngine;

public class UICanvasController : MonoBehaviour
{
	public static UICanvasController _instance;

	[SerializeField]
	private GameObject FestiveEggPrefab;
	[SerializeField]
	private GameObject TextInfoModalPrefab;
	[SerializeField]
	private GameObject TrophyModalPrefab;
	[SerializeField]
	private GameObject V222Popup;
	[SerializeField]
	private GameObject EventExpirePopup;


	void Awake()
	{
		// A second controller destroys its own GameObject, so _instance keeps pointing at the
		// first one.
		if (_instance != null)
		{
			Destroy (this.gameObject);
			return;
		}

		_instance = this;
	}


	public static void CreateFestiveEggFromUI(Struts.EasterEggUILocations uiLoc) {
		// Set it to be collected in gamedata
		GameData.easterUIEggsCollected [(int)uiLoc] = true;

		// Create Audio Flair
    	AudioManager.Play(ResourceManager.AudioLabel.CheeseFinding, 0f);

		// Spawn the egg - it'll handle opening transactions
		CreateFestiveEgg ();

		// Show a notification overlay
		int collected = 0;
		// Count every location flagged so far, including the one just set. For example, 3 of 5
		// flags true gives "3/5 Hidden Eggs Collected!".
		for (int i = 0; i < GameData.easterUIEggsCollected.Length; i++) {
			if (GameData.easterUIEggsCollected [i])
				collected++;
		}

		string message = collected.ToString () + "/" + GameData.easterUIEggsCollected.Length.ToString () + " Hidden Eggs Collected!";
		TextModalPopup (message);
	}

	public static void CreateFestiveEgg() {
		// The NewUIEgg GUI state is switched on before the egg prefab exists.
		mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIEgg, true);
        UnityEngine.Object.Instantiate(_instance.FestiveEggPrefab, _instance.transform, false);
    }

	public static void CreateBossAccoladeInfoModal(AccoladeController.TrophyData data) {
		BossAccoladeInfoModal modal = UnityEngine.Object.Instantiate(_instance.TrophyModalPrefab, _instance.transform, false).GetComponent<BossAccoladeInfoModal>();
		modal.Initalize (data);
    }

	public static void TextModalPopup(string message) {
		TextInfoModal tModal = UnityEngine.Object.Instantiate(_instance.TextInfoModalPrefab, _instance.transform, false).GetComponent<TextInfoModal>();
		tModal.Initalize (message);
	}

	public static void CreateV222Popup() {
		UnityEngine.Object.Instantiate(_instance.V222Popup, _instance.transform, false);
	}

	public static void CreateEventExpirePopup(SpecialEvent eventExpiring, int daysRemaining) {
		EventExpiringModal tModal = UnityEngine.Object.Instantiate(_instance.EventExpirePopup, _instance.transform, false).GetComponent<EventExpiringModal>();
		tModal.Initalize (eventExpiring, daysRemaining);
	}


}
