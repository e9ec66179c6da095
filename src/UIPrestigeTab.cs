/*
 * Prestige tab: on activation it asks PrestigeController whether prestige is possible and shows
 * either the requirement text or the pick-cost progress. It also starts a named timer whose
 * callback animates the frame corners and refreshes the progress; Deactivate stops that timer.
 * Pressing prestige checks the conditions again and then opens a confirm popup. PrestigeConfirmed
 * equips Endstone, cancels furnace work, spends the picks and chains the pickaxe spin, then the
 * effect prefab, then ExecutePrestige.
 */
using UnityEngine;

public class UIPrestigeTab : UISubcanvas
{
	//standard UI items
	public GameObject LowerUnavail;
	public GameObject LowerAvail;
	public GameObject PickCostPercentRoot;
	public GameObject PicksProgressRoot;
	public GameObject PicksCostCompleteRoot;
	public I2.Loc.LocalizationParamsManager PrestigeCountLocParam;
	public I2.Loc.LocalizationParamsManager ConqProgressTextParam;
	public I2.Loc.Localize ReqTextLoc;
	public UITriggerButton mapButton;

	public UnityEngine.UI.Image[] EndFrameCorners;
	public Sprite EndFrameEmpty;
	public Sprite[] EndFrameAnimtions;

	public UIBarFill PickCostBar;
	public TMPro.TextMeshProUGUI PickCostText;
	public TMPro.TextMeshProUGUI PickCostPercent;
	public TMPro.TextMeshProUGUI PickCostTextConq;
	public TMPro.TextMeshProUGUI ConqProgressText;

	public CanvasGroup PrestigeButtonOverlay;

	public GameObject[] EnableRootsForConq;
	public GameObject[] DisableRootsForConq;

	const string aniTimerName = "EndFrameAnimation";

	bool m_Animating = false;
	int m_aniFrame = 0;
	/// <summary>
	/// Latch: once true, UpdatePrestigeCostProgress does nothing until Activate resets it.
	/// </summary>
	bool enoughPicks = false;
	/// <summary>
	/// Counts presses made without enough picks. Presses one to four play the error sound and raise
	/// the count to 4; the fifth shows a popup and resets the count to 0.
	/// </summary>
	private int errorCount = 0;

	/// <summary>
	/// Last rounded percent shown; the -1 start guarantees that the first computed value is
	/// written.
	/// </summary>
	double picksPercentDub = -1;

	public UIPrestigeTab() : base() { }

	//from UISubcanvas
	protected override void Activate()
	{
		base.Activate();
		string unavailTerm;
		bool canPrestige = PrestigeController.CanPrestige(out unavailTerm);

		LowerUnavail.SetActive(!canPrestige);
		LowerAvail.SetActive(canPrestige);
		ReqTextLoc.SetTerm(unavailTerm);
		// Restores the non-conquest roots on every activation.
		ToggleConqAreas(false);
		if (canPrestige)
		{
			PicksProgressRoot.SetActive(true);
			PicksCostCompleteRoot.SetActive(false);
			PickCostText.text = PrestigeController.CurrentPrestigeCostText;
			enoughPicks = false;
			UpdatePrestigeCostProgress();
		}

		// When prestige is no longer possible, the animation stops and the corners go back to the
		// empty sprite.
		if (m_Animating && !canPrestige)
        {
			m_Animating = false;
			for(int i = 0; i < EndFrameCorners.Length; i++)
				EndFrameCorners[i].sprite = EndFrameEmpty;
		}
		else if(canPrestige)
        {
			m_Animating = true;
			TimerController.AddStartTimer(aniTimerName, 0, 0.15f, true, PrestigeMenuAnimations);
		}

		// Shows the prestige number about to be reached; for example, Level 2 displays 3.
		if (PrestigeController.Level >= 1)
			PrestigeCountLocParam.SetParameterValue(Localizer.NUM_KEY, (PrestigeController.Level + 1).ToString(), true);
    }
	protected override void Deactivate()
    {
		base.Deactivate();

		// Stops the timer so the animation and progress callback does not run while the tab is
		// hidden.
		TimerController.StopAndUnsubscribe(aniTimerName, PrestigeMenuAnimations);
    }

	private void PrestigeMenuAnimations()
	{
		UpdatePrestigeCostProgress();

		if (m_Animating)
		{
			m_aniFrame++;
			// Wraps the frame index back to 0 after the last sprite.
			if (m_aniFrame >= EndFrameAnimtions.Length)
				m_aniFrame = 0;

			for(int i = 0; i < EndFrameCorners.Length; i++)
				EndFrameCorners[i].sprite = EndFrameAnimtions[m_aniFrame];
		}
	}

	private void UpdatePrestigeCostProgress()
	{
		if (!enoughPicks)
        {
			if (GameData.currentPicks < PrestigeController.CurrentPrestigeCost)
			{
				// For example, 450 picks against a cost of 1000 gives 0.45, so the bar shows 0.45
				// and the text shows 45%. With 10 picks the bar is floored at 0.03 so it stays
				// visible.
				double percent = GameData.currentPicks / PrestigeController.CurrentPrestigeCost;
				PickCostBar.SetBarFillPercent(Mathf.Max(0.03f, (float)percent));

				// Caps the value at 0.99 so that, say, 0.996 shows 99% instead of rounding up to
				// 100% while picks are still short.
				if (percent > 0.99 && percent < 1)
					percent = 0.99;
				// The floor makes tiny progress show 1% instead of 0%.
				double roundPercent = System.Math.Max(0.01, System.Math.Round(percent, 2));
				if (roundPercent != picksPercentDub)
				{
					picksPercentDub = roundPercent;
					PickCostPercent.text = string.Format("{0:#0%}", picksPercentDub);
				}
				if (!PickCostPercentRoot.activeSelf)
					PickCostPercentRoot.SetActive(true);

				// The overlay stays opaque while picks are short and becomes transparent once the
				// cost is reached.
				PrestigeButtonOverlay.alpha = 1;
			}
			else
			{
				enoughPicks = true;
				PickCostPercentRoot.SetActive(false);
				PickCostBar.SetBarFillPercent(1);

				PrestigeButtonOverlay.alpha = 0;
			}
		}
	}

	private void ShowConqProgress()
	{
		int giftConqCurrProgress = MythicalBlockController.GiftOfConqCurrentProgress();
		// The maximum progress equals the number of MythicalPPSItemType values; at the maximum the
		// conquest areas are hidden.
		int maxConqProgress = System.Enum.GetValues(typeof(MythicalPPSItemType)).Length;

		if (giftConqCurrProgress == maxConqProgress)
		{
			ToggleConqAreas(false);
		}
		else
        {
			ConqProgressTextParam.SetParameterValue(Localizer.NUM_KEY, giftConqCurrProgress.ToString() + "/" + maxConqProgress, true);
			ConqProgressText.color = ResourceManager.skillOrange;
			ToggleConqAreas(true);
		}

		if (enoughPicks)
		{
			PickCostTextConq.text = GUIUtil.SuffixifyDouble(PrestigeController.CurrentPrestigeCost) + " picks";
			PicksProgressRoot.SetActive(false);
			PicksCostCompleteRoot.SetActive(true);
		}
	}

	private void ToggleConqAreas(bool setOn)
	{
		foreach(GameObject disables in DisableRootsForConq)
			disables.SetActive(!setOn);
		foreach (GameObject enables in EnableRootsForConq)
			enables.SetActive(setOn);
	}

	public void OnGiftConqInfoClick()
	{

	}

	public void OnPrestigeClick()
	{
		string unavailTerm;
		bool canPrestige = PrestigeController.CanPrestige(out unavailTerm);

		if (!canPrestige)
		{
			// Prestige became unavailable after the tab opened, so the popup shows the reason and
			// the screen returns to root.
			ResourceManager.PopupViewController.ShowPopup(new FlybyPopup(I2.Loc.ScriptLocalization.Get("UI_MENUS/PRESTIGE_UNAVAILABLE"), I2.Loc.ScriptLocalization.Get(unavailTerm), 2.5f), false);
			UIScreenManager.Instance.BackToRoot();
			return;
		}

		if (GameData.currentPicks < PrestigeController.CurrentPrestigeCost)
		{
			if (errorCount >= 4)
			{
				errorCount = 0;
				ResourceManager.PopupViewController.ShowPopup(new FlybyPopup(I2.Loc.ScriptLocalization.Get("UI_MENUS/PRESTIGE_UNAVAILABLE"), I2.Loc.ScriptLocalization.Get("UI_MENUS/PRESTIGE_REQUIREMENTS_PICKCOST"), 2.5f), false);
			}
			else
			{
				errorCount++;
				AudioManager.Play(ResourceManager.AudioLabel.GenericError, 0f);
			}
			return;
		}

		ShowPrestigeConfirm();
	}

	public void ShowPrestigeConfirm()
	{
		// Wraps the cost text in a rich-text color tag and passes it as the NUM_KEY parameter of
		// the body term.
		string colorString = "<color=" + ResourceManager.skillOrangeHex + ">" + PrestigeController.CurrentPrestigeCostText + "</color>";
		UISimplePopup.CreatePopup_TwoButton("UI_POPUP/PRESTIGE_READY_TITLE", "UI_POPUP/PRESTIGE_READY_BODY",
			false, PrestigeConfirmed, null, string.Empty, string.Empty, false, false, Localizer.NUM_KEY, colorString);
	}

	public void PrestigeConfirmed()
	{
		if (PickaxeController.ActivePickaxe != Pickaxe.Endstone)
			PickaxeGO_Controller.setActivePickaxe(Pickaxe.Endstone, false, false, false);
		if (FurnaceController.FurnaceActive)
			FurnaceController.Instance.CancelOps();

		// Picks are spent here, but ExecutePrestige runs only after both animations finish.
		GameData.SpendPicks(PrestigeController.CurrentPrestigeCost);

		mapButton.TriggerInvoke();
		UIScreenManager.Instance.BackToRoot();
		PickaxeScript.Instance.PrestigeSpin(PickaxeAnimationComplete);
	}

	private void PickaxeAnimationComplete()
	{
		//Instantiate prestige Animation
		GameObject prestigeEffect = Instantiate(Resources.Load("Prefabs/Biomes/PrestigeEffect")) as GameObject;
		PrestigeEffectScript pes = prestigeEffect.GetComponent<PrestigeEffectScript>();
		if (pes != null)
		{
			pes.callback = PrestigeAnimationsComplete;
		}
		else //Handle the instantiation error
		{
			// Fallback when the effect has no PrestigeEffectScript: ExecutePrestige still runs
			// after 2 seconds. Invoke finds the method by name, so renaming
			// PrestigeAnimationsComplete breaks this call.
			Invoke("PrestigeAnimationsComplete", 2f);
		}
	}

	private void PrestigeAnimationsComplete()
	{
		PrestigeController.ExecutePrestige();
	}
}
