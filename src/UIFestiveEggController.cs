using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Egg-opening reward popup: picks gold eggs, offers an ad to open all eggs, awards carrots and
/// seasonal items, then destroys itself.
/// </summary>
public class UIFestiveEggController : MonoBehaviour
{
	private static UIFestiveEggController _instance;

	public static bool EggsShown = false;

	[SerializeField]
	private GameObject CarrotParent;
	[SerializeField]
	private GameObject CarrotImagePrefab;
	[SerializeField]
	private Image[] EggImages;
	[SerializeField]
	private _2dxFX_GoldFX[] GoldEggEffects;
	[SerializeField]
	private RectTransform BundlePosition;
	[SerializeField]
	private RectTransform Egg1Transform;
	[SerializeField]
	private Animator EggAnimator;
	[SerializeField]
	private CanvasGroup AdArea1;
	[SerializeField]
	private CanvasGroup AdAreaInteractable;
	[SerializeField]
	private Button AdButton;
	[SerializeField]
	private AudioClip[] EggCrackSFX;
	[SerializeField]
	private AudioClip FindingGoldSFX;
	[SerializeField]
	private Sprite[] EggTextures;
	[SerializeField]
	private Sprite GoldenEggTexture;
	[SerializeField]
	private Sprite StackableItem;
	[SerializeField]
	private Sprite RareItem;

	private static int? ChosenEggIndex;

	private List<int> goldPositions = new List<int>();
	private bool AdEnabled = false;
	private bool AdOpened = false;
	private bool AdSuccess = false;
	private bool LastEggBroken = false;

	void Awake()
	{
		// A newer popup replaces the old one only once the old one's last egg is broken; otherwise
		// the new copy destroys itself.
		if (_instance != null && !_instance.LastEggBroken)
		{
			Destroy (this.gameObject);
			return;
		}

		_instance = this;
	}

	void Start() {
		mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIEgg, true);
		EggsShown = true;

		if (GUIextensions.IsLandscape)
			BundlePosition.anchoredPosition = new Vector2(Screen.width * .6f / 2f - BundlePosition.sizeDelta.x / 2f, BundlePosition.anchoredPosition.y);

		// Randomize
		Fentetix.Common.Shuffle (EggTextures);
		// Only the first three shuffled textures are used, so EggTextures and EggImages need at
		// least three entries.
		for (int i = 0; i < 3; i++) {
			EggImages[i].sprite = EggTextures [i];
		}

		// The first two eggs ever opened skip gold rolls and the ad option.
		if (GameData.FestiveEggsOpened < 2)
			return;

		// Determine if eggs that aren't the final should be gold
		double goldRoll = ResourceManager.rand.NextDouble();
		// One roll serves both tiers: at or below doubleGoldEggChance gives two gold, otherwise at
		// or below goldEggChance gives one, so the double chance should be the smaller value.
		if (goldRoll <= GameBalance.gameBalance.doubleGoldEggChance) {
			// Two of the three are gold!
			goldPositions = new List<int> () { 0, 1, 2 };
			int nonGold = Random.Range (0, 3);
			goldPositions.Remove (nonGold);
			foreach (int gold in goldPositions) {
				SetEggPositionGold (gold);
			}
		} else if (goldRoll <= GameBalance.gameBalance.goldEggChance) {
			// One of the three generated is gold!
			int gold = Random.Range (0, 3);
			SetEggPositionGold (gold);
			goldPositions.Add (gold);
		}

		AdEnabled = AdsController.IsAdReady(AdsController.AdPlacements.EggPlacement);
		if (AdEnabled) {
			AdArea1.alpha = 1f;
			AdAreaInteractable.alpha = 1f;
			AdAreaInteractable.interactable = true;
		}
	}

	/// <summary>
	/// Unsubscribing here covers every close path, including ones where the ad events were never
	/// subscribed.
	/// </summary>
	void OnDestroy() {
		mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIEgg, false);
		EggsShown = false;
		AdsController.AdCompletedEvent -= OnAdSuccess;
		AdsController.AdOpenedEvent -= OnAdOpen;
		AdsController.AdClosedEvent -= OnAdClosed;
	}

	// Called by the animator
	public void PlayEggHitAudio() {
		PlayAudioClip (EggCrackSFX [Random.Range (0, EggCrackSFX.Length)]);
	}

	public void PlayGoldEffect() {
		if (goldPositions.Count > 0)
			AudioManager.Play (FindingGoldSFX);
	}

	public void PlayAudioClip(AudioClip aClip) {
		AudioManager.Play (aClip);
	}

	#region Ad Logic

	public void AdOptionClicked() {
		if (AdEnabled) {
			AdButton.interactable = false;
			AudioManager.Play (ResourceManager.AudioLabel.TabClick);
			EggAnimator.SetBool ("AdClicked", true);
			// Subscribed only when the player opts in; OnDestroy removes these handlers.
			AdsController.AdCompletedEvent += OnAdSuccess;
			AdsController.AdOpenedEvent += OnAdOpen;
			AdsController.AdClosedEvent += OnAdClosed;
			AdsController.ShowAdForPlacement (AdsController.AdPlacements.EggPlacement);
			StartCoroutine (CheckForAdOpened ());
		}
	}

	private IEnumerator CheckForAdOpened() {
		// Wait some time for the ad thing to spawn in
		yield return new WaitForSeconds(.5f);

		// If no open event arrives within 0.5s, shows a spinner and waits 5s more before hiding
		// the ad area and resetting the animator.
		if (!AdOpened) {
			// Ad isn't open - start the indicator wheel
			InputController.StartActivityIndicatorWithTimeout (5);

			// Wait some time for the ad thing to spawn in
			yield return new WaitForSeconds(5f);

			if (!AdOpened) {
				// Still not - problems loading the ad
				AudioManager.Play(ResourceManager.AudioLabel.GenericError);
				UGUIUtil.FadeCanvasGroup (AdArea1, 0f, 0.5f);
				UGUIUtil.FadeCanvasGroup (AdAreaInteractable, 0f, 0.5f);
				EggAnimator.SetBool ("AdClicked", false);
			}
		}
	}

	private void OnAdOpen() {
		AdOpened = true;
	}

	private void OnAdClosed() {
		// A close without a reward gets 4 seconds for a late completion event before the ad button
		// comes back.
		if (!AdSuccess && AdOpened) {
			// Non-success close, start the indicator wheel
			InputController.StartActivityIndicatorWithTimeout (4);

			ResourceManager.gameLogic.StartCoroutineWithDelay (() => { 
				if (!AdSuccess) {
					AdButton.interactable = true; 
					UGUIUtil.FadeCanvasGroup (AdArea1, 1f, 0.5f);
					UGUIUtil.FadeCanvasGroup (AdAreaInteractable, 1f, 0.5f);
					EggAnimator.SetBool ("AdClicked", false);
				}
			}, 4f);
		}
	}

	private void OnAdSuccess(AdsController.AdPlacements adPlacement) {
		AdSuccess = true;
		InputController.StopActivityIndicator ();
		// Only the egg placement triggers the open-all animation; any reward still sets AdSuccess.
		if (adPlacement == AdsController.AdPlacements.EggPlacement) {
			// Play the super open method - creates all the carrots needed to break the other eggs
			EggAnimator.CrossFade ("OpenAllEggs", .5f);
		}
	}

	#endregion

	private void SetEggPositionGold(int position) {
		// Set the texture for the egg
		EggImages[position].sprite = GoldenEggTexture;

		// Enable particles on the egg
		GoldEggEffects [position].enabled = true;
	}

	/// <summary>
	/// Copies the chosen egg's look into slot 0, which acts as the big egg; index 0 needs no copy.
	/// </summary>
	public static void EggSelected(int eggIndexClicked) {
		// Set a property so we can open the same index later
		ChosenEggIndex = eggIndexClicked;

		// Move them around so we can have the remaining two displayed smaller
		if (eggIndexClicked > 0) {
			_instance.EggImages [0].sprite = _instance.EggImages [eggIndexClicked].sprite;
			if (_instance.goldPositions.Contains (eggIndexClicked))
				_instance.GoldEggEffects [0].enabled = true;
			else
				_instance.GoldEggEffects [0].enabled = false;
		}
	}

	private void CarrotBurst(int eggIndex) {
		bool lastEgg = false;
		// -1 means the selected egg, resolved through ChosenEggIndex, which must already be set by
		// EggSelected.
		if (eggIndex == -1) {
			lastEgg = true;
			eggIndex = ChosenEggIndex.Value;
		} else if (eggIndex == 2) {
			// If it's the final index, this is the last egg to pop (the biggest)
			lastEgg = true;
		}

		// Unity's int Random.Range excludes the upper bound, so eggCarrotHigh itself is never
		// rolled.
		int carrotAmount = Random.Range (GameBalance.gameBalance.eggCarrotLow, GameBalance.gameBalance.eggCarrotHigh);

		GameData.FestiveEggsOpened += 1;

		bool stackable = ResourceManager.rand.NextDouble() <= GameBalance.gameBalance.eggStackableChance;
		bool rareDrop = !GameData.seasonalTreasures[7] && ResourceManager.rand.NextDouble() <= GameBalance.gameBalance.eggRareItemChance;

		// Guarantees the rare item once more than 200 eggs have been opened without it.
		if (!GameData.seasonalTreasures[7] && !rareDrop && GameData.FestiveEggsOpened > 200)
			rareDrop = true;
		
		// Accumulate more carrots if this was a gold position
		if (goldPositions.Contains (eggIndex)) {
			GameData.GoldFestiveEggsOpened += 1;
			carrotAmount = Random.Range (GameBalance.gameBalance.eggCarrotGoldLow, GameBalance.gameBalance.eggCarrotGoldHigh);
			// A gold egg gets a second stackable roll when the first failed.
			if (!stackable)
				stackable = ResourceManager.rand.NextDouble () <= GameBalance.gameBalance.eggStackableChance;
		}

		// Actually award the cash here
		GameData.activeBlockInventory [82] += carrotAmount;

		float itemTweenOutDelay = 1.5f;

		// Instantiate the prefabs
		for (int i = 0; i < carrotAmount; i++) {
			RectTransform itemInstance = UnityEngine.Object.Instantiate (CarrotImagePrefab, CarrotParent.transform, false).GetComponent<RectTransform> ();
			// Staggers each carrot fade; with more than 12 carrots the step is 0.1s, so 20 carrots
			// end at 1.5 + 0.1*19 = 3.4s.
			itemTweenOutDelay = 1.5f + (carrotAmount > 12 ? .1f : .2f) * i;
			TweenOutItem (itemInstance, itemTweenOutDelay);
		}

		// Extra items appear 1s after the last carrot, and cleanup waits on this delay too.
		itemTweenOutDelay += 1f;

		if (stackable) {
			GameData.AwardUnlockableSeasonalItem (SeasonalItem.RabbitsFoot);
			GameObject itemInstance = UnityEngine.Object.Instantiate (CarrotImagePrefab, CarrotParent.transform, false);
			itemInstance.GetComponent<Image> ().sprite = StackableItem;
			RectTransform itemRF = itemInstance.GetComponent<RectTransform> ();
			itemRF.sizeDelta = new Vector2 (itemRF.sizeDelta.x * 1.5f, itemRF.sizeDelta.y * 1.5f);
			TweenOutItem (itemRF, itemTweenOutDelay);

			AudioManager.Play (ResourceManager.AudioLabel.ChestItem, itemTweenOutDelay);
		}

		// Mini items spawn same tween curve as carrots, which means they might take out spawn spots on the inner circle of carrots being spawned - this is fine, but there's potential for gaps in the circle

		if (rareDrop && !GameData.seasonalTreasures[7]) {
			// It's special, overwrite the texture
			GameObject itemInstance = UnityEngine.Object.Instantiate (CarrotImagePrefab, CarrotParent.transform, false);
			itemInstance.GetComponent<Image> ().sprite = RareItem;
			RectTransform itemRF = itemInstance.GetComponent<RectTransform> ();
			itemRF.sizeDelta = new Vector2 (itemRF.sizeDelta.x * 1.5f, itemRF.sizeDelta.y * 1.5f);
			TweenOutItem (itemRF, itemTweenOutDelay);

			// Set after spawning so the rare item is awarded only once across eggs.
			GameData.seasonalTreasures[7] = true;
			AudioManager.Play (ResourceManager.AudioLabel.ChestItemSpecial, itemTweenOutDelay);
		}

		// Manual Cleanup - shave some time off the delay for performance
		if (lastEgg) {
			// Lets a new popup replace this one from now on, while the cleanup timer is still
			// running.
			LastEggBroken = true;
			StartCoroutine (Cleanup (itemTweenOutDelay + .5f));
		} 
	}

	private void TweenOutItem(RectTransform itemPosition, float tweenOutDelay = 0) {
		Vector2 circlePosition = UnityEngine.Random.insideUnitCircle;

		// Items land between 20% and 70% of the bundle's half-width from the centre.
		float radius = Random.Range(BundlePosition.sizeDelta.x / 2 * .2f, BundlePosition.sizeDelta.x / 2 * .7f);
		Vector3 targetPosition = new Vector3 (circlePosition.normalized.x, circlePosition.normalized.y, 0) * radius;

		float rotationRng = (Random.Range (0, 2) == 0 ? 1f : -1f) * Random.Range (60f, 225f);

		LeanTween.move (itemPosition, targetPosition, .5f).setEase (LeanTweenType.easeOutCirc);
		LeanTween.rotate (itemPosition, rotationRng, .5f).setEase (LeanTweenType.easeOutCirc);

		float tweenTime = .5f;
		LeanTween.scale (itemPosition, new Vector3 (itemPosition.localScale.x * 1.2f, itemPosition.localScale.y * 1.2f, 0), tweenTime).setDelay (tweenOutDelay);
		LeanTween.alpha (itemPosition, 0, tweenTime).setDelay (tweenOutDelay);

		// Sound plays 0.2s before the fade ends.
		AudioManager.Play (ResourceManager.AudioLabel.ItemToInventory, tweenOutDelay + tweenTime - .2f);
	}

	private IEnumerator Cleanup(float delay) {
		// Releases the GUI state 1s in, ahead of the destroy; for example, a 4.9s delay clears the
		// state at 1s and destroys at 4.9s.
		if (delay > 1f) {
			delay -= 1;
			yield return new WaitForSeconds (1f);
			mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIEgg, false);
		}

		yield return new WaitForSeconds (delay);
		Destroy (this.gameObject);
	} 
}
