/*
 * Shows the trophy-progress modal after a boss win. CreateModal shows the screen and calls
 * Initalize, which fills the title, kill count and progress bar from the TrophyData and starts
 * StartAnimations. That coroutine waits one second, slides and fades the modal in, then runs
 * AnimateNewKill and DismissModal side by side. AnimateNewKill flashes the new kill count and
 * tweens the bar toward the new ratio. UpdateTrophySprite swaps in the new trophy and fades the
 * next-trophy group out, then back in or replaced by the max-level group. DismissModal slides and
 * fades the modal out and then removes it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBossWinModal : UIScreenManager.UIScreen {
	[SerializeField] private CanvasGroup FullModal;

	[SerializeField] private CanvasGroup NextTrophyGroup;
	[SerializeField] private CanvasGroup NextTrophyGroupBar;
	[SerializeField] private CanvasGroup MaxTrophyGroup;

	[SerializeField] private RectTransform FullModalRect;
	[SerializeField] private RectTransform ProgBarFull;
	[SerializeField] private RectTransform ProgBarFill;

	[SerializeField] private TextMeshProUGUI Title;
	[SerializeField] private TextMeshProUGUI Kills;
	[SerializeField] private TextMeshProUGUI NextTrophy;

	[SerializeField] private Image TrophyImg;

	[SerializeField] private AudioClip LevelUpSfx;
	[SerializeField] private AudioClip ProgFillLowSfx;
	[SerializeField] private AudioClip ProgFillMedSfx;
	[SerializeField] private AudioClip ProgFillHighSfx;
	
	[SerializeField] private Animator AccoladeAnimator;


	/// <summary>
	/// Kill label strings, built once in Initalize by appending the counts to the label text as it
	/// stands at that moment.
	/// </summary>
	private string CurrentKillsStr;
	private string NewKillsBigStr;
	private string NewKillsStr;

	private AccoladeController.TrophyData tData;


	public static void CreateModal(AccoladeController.TrophyData data)
	{
		UIScreenManager.Instance.Show("UIBossWinModal");

		var modal = UIScreenManager.Instance.GetScreenComponent<UIBossWinModal>();
		modal.Initalize(data);
	}
	
	private void Awake()
	{
		// Starts invisible so nothing shows before StartAnimations fades it in.
		FullModal.alpha = 0;
	}

	public void Initalize(AccoladeController.TrophyData data)
	{
		// Halts any sequence started earlier on this component, so an old DismissModal timer
		// cannot remove the modal partway through the new one.
		StopAllCoroutines();

		if (GUIextensions.IsLandscape)
		{
			// Centres the modal at 30% of screen width, e.g. width 1920 and modal width 600 give
			// 576 - 300 = 276.
			FullModalRect.anchoredPosition = new Vector2(Screen.width*0.6f / 2 - FullModalRect.sizeDelta.x / 2, FullModalRect.anchoredPosition.y);
		}

		tData = data;

		// Uses Kills.text as the prefix, so it must be read before Kills.text is overwritten
		// below.
		CurrentKillsStr = Kills.text + data.CurrentTrophyKills;

		NewKillsBigStr = Kills.text + "<color=yellow><size=14>" + data.NewTrophyKills + "</size></color>";

		NewKillsStr = Kills.text + data.NewTrophyKills;


		Title.text = data.CurrentTrophyType.ToString() + " Bunny Trophy";

		Kills.text = CurrentKillsStr;

		if (data.IsTrophyMax)
		{
			NextTrophyGroup.alpha = 0;
			MaxTrophyGroup.alpha = 1;
		}
		else
		{
			NextTrophy.text = "Next trophy at " + data.NextTrophyKillTarget + " wins";

			NextTrophyGroup.alpha = 1;
			MaxTrophyGroup.alpha = 0;

			// Ratio of progress within the current trophy tier, e.g. prev 10, next 20, current 15
			// gives 0.5, which sets a 200-wide bar to 100.
			float targetPer = (data.CurrentTrophyKills - data.PrevTrophyKillTarget) / (float)(data.NextTrophyKillTarget - data.PrevTrophyKillTarget);

			ProgBarFill.sizeDelta = new Vector2(targetPer * ProgBarFull.sizeDelta.x, ProgBarFill.sizeDelta.y);
		}

		TrophyImg.sprite = data.CurrentTrophySprite;
		// With no kills the trophy is drawn as a black silhouette. UpdateTrophySprite turns it
		// back to white.
		if (data.CurrentTrophyKills == 0)
		{
			TrophyImg.color = Color.black;
		}

		StartCoroutine(StartAnimations());
	}

	private IEnumerator StartAnimations()
	{
		yield return new WaitForSeconds(1f);

		// Keeps the resting height, drops the modal 15% of its own height, then eases it back up
		// over 0.5s.
		var prevY = FullModalRect.anchoredPosition.y;

		FullModalRect.anchoredPosition = new Vector2(
			FullModalRect.anchoredPosition.x, 
			FullModalRect.anchoredPosition.y - FullModalRect.sizeDelta.y * 0.15f
		);

		LeanTween.move(FullModalRect, new Vector3(FullModalRect.anchoredPosition.x, prevY, 0), 0.5f).setEaseOutBack();

		LeanTween.alphaCanvas(FullModal, 1f, 0.5f);

		StartCoroutine(AnimateNewKill());
		// Dismissal is timed from here, six seconds after Initalize, and does not wait for the
		// kill animation.
		StartCoroutine(DismissModal(5f));
	}

	private IEnumerator AnimateNewKill()
	{
		yield return new WaitForSeconds(1);

		Kills.text = NewKillsBigStr;
		AudioManager.Play (LevelUpSfx);

		yield return new WaitForSeconds(0.2f);

		Kills.text = NewKillsStr;

		if (tData.IsTrophyMax)
		{
			yield break;
		}
		
		float newWidth;
		AudioClip fillSfx;

		if (tData.IsNewTrophy)
		{
			// A new trophy fills the whole bar, since the tier is complete.
			newWidth = ProgBarFull.sizeDelta.x;
			fillSfx = ProgFillHighSfx;
		}
		else
		{
			var per = (tData.NewTrophyKills - tData.PrevTrophyKillTarget) / (float)(tData.NextTrophyKillTarget - tData.PrevTrophyKillTarget);
			
			newWidth = per * ProgBarFull.sizeDelta.x;

			// The fill sound matches the ratio, e.g. 0.5 plays the low sound, 0.75 the medium and
			// 0.95 the high.
			if (per < 0.6f)
			{
				fillSfx = ProgFillLowSfx;
			}
			else if (per < 0.9f)
			{
				fillSfx = ProgFillMedSfx;
			}
			else
			{
				fillSfx = ProgFillHighSfx;
			}
		}

		AudioManager.Play (fillSfx);

		LeanTween.value(ProgBarFill.sizeDelta.x, newWidth, 0.5f).setEaseOutCubic().setOnUpdate((float tweenWidth) => {
			ProgBarFill.sizeDelta = new Vector2(tweenWidth, ProgBarFill.sizeDelta.y);
		});

		if (tData.IsNewTrophy)
		{
			yield return StartCoroutine(AnimateNewTrophyUnlock());
		}
	}

	private IEnumerator AnimateNewTrophyUnlock()
	{
		yield return new WaitForSeconds(0.2f);
		AccoladeAnimator.Play("TrophyUnlock");
	}

	private void UpdateTrophySprite()
	{
		if (tData.CurrentTrophyKills == 0)
		{
			TrophyImg.color = Color.white;
		}

		TrophyImg.sprite = tData.NewTrophySprite;
		AudioManager.Play (ResourceManager.AudioLabel.ChestItemPickaxe);

		Title.text = tData.NewTrophyType.ToString() + " Bunny Trophy";

		LeanTween.alphaCanvas(NextTrophyGroup, 0, 0.5f);

		if (tData.HasAnotherLevel)
		{
			StartCoroutine(FadeNextTrophyBackIn());
		}
		else
		{
			StartCoroutine(FadeInMaxLevelInfo());
		}
	}

	private IEnumerator FadeNextTrophyBackIn()
	{
		yield return new WaitForSeconds(0.55f);

		NextTrophyGroupBar.alpha = 0;
		NextTrophy.text = NextTrophy.text = "Next trophy at " + tData.NextNextTrophyKillTarget + " wins";

		LeanTween.alphaCanvas(NextTrophyGroup, 1, 0.5f);
	}
	
	private IEnumerator FadeInMaxLevelInfo()
	{
		yield return new WaitForSeconds(0.55f);
		LeanTween.alphaCanvas(MaxTrophyGroup, 1, 0.5f);
	}

	private IEnumerator DismissModal(float delay)
	{
		yield return new WaitForSeconds(delay);

		// Sinks 10% of the modal height while fading out. The one-second wait outlasts the 0.5s
		// tweens, so both finish before RemoveSelf.
		float finalY = FullModalRect.anchoredPosition.y - FullModalRect.sizeDelta.y * 0.1f;

		LeanTween.move(FullModalRect, new Vector3(FullModalRect.anchoredPosition.x, finalY, 0), 0.5f).setEaseOutSine();

		LeanTween.alphaCanvas(FullModal, 0f, 0.5f);

		yield return new WaitForSeconds(1f);

		RemoveSelf();
	}
}
