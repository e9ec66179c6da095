/*
 * Drives a pointing-finger hint. It positions the finger, plays legacy Animation clips by the
 * names in AniStrings, and plays one queued clip each time AnimationCompleted is called. An
 * optional click blocker captures input and forwards clicks to a stored callback. Reset rebuilds
 * the queue, so Awake or Reset must run before anything is queued.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class UIFTEFinger : MonoBehaviour
{
	public RectTransform RootTransform;
	public CanvasGroup rootCG;

	public GameObject ClickBlockerRoot;

	public Image FingerImg;
	public Image BlinkImg;
	public Image OverlayImg;
	public Animation legacyAnimation;
	[TitleAttribute("Config", null, TitleAlignments.Left, true, true)]
	public bool UseBlink;
	public bool AwakeWithAlpha;


	/// <summary>
	/// Maps each animation to its clip name. PlayFingerAnimation ignores any value missing from
	/// this map.
	/// </summary>
	private Dictionary<FingerAnimation, string> AniStrings = new Dictionary<FingerAnimation, string>()
	{
		{ FingerAnimation.Tap, "FingerTap" },
		{ FingerAnimation.SlideInFromBelow, "FingerSlideInFromBelow" },
		{ FingerAnimation.FadeIn, "FingerFadeIn" },
	};

	private Queue<FingerAnimation> AnimationQueue;

	private System.Action ClickBlockerCallback;

	private void Awake()
	{
		Reset();
	}

	public void Reset()
	{
		AnimationQueue = new Queue<FingerAnimation>();

		BlinkImg.gameObject.SetActive(UseBlink);

		rootCG.alpha = AwakeWithAlpha ? 1f : 0f;

		if (legacyAnimation != null)
		{
			legacyAnimation.Stop();
		}
	}

	public void SetFingerPosition(Vector2 targetPosition)
	{
		RootTransform.anchoredPosition = targetPosition;
	}

	public void PlayFingerAnimation(FingerAnimation ani)
	{
		if (AniStrings.ContainsKey(ani))
		{
			legacyAnimation.Play(AniStrings[ani]);
		}
	}

	public void QueueFingerAnimation(FingerAnimation ani)
	{
		AnimationQueue.Enqueue(ani);
	}
	public void AnimationCompleted(FingerAnimation ani)
	{
		// Dequeues one clip per completion, so ActivateWithAnimation plays its given clip and then
		// a Tap.
		if (AnimationQueue.Count > 0)
		{
			this.PlayFingerAnimation(AnimationQueue.Dequeue());
		}
	}

	public void SetupClickBlocker(Action callback = null)
	{
		// A null callback keeps any previously stored one.
		if (callback != null)
		{
			ClickBlockerCallback = callback;
		}
		ClickBlockerRoot.SetActive(true);
		rootCG.blocksRaycasts = true;
		rootCG.interactable = true;
	}

	public void DisableClickBlocker()
	{
		ClickBlockerCallback = null;
		rootCG.blocksRaycasts = false;
		rootCG.interactable = false;
		ClickBlockerRoot.SetActive(false);
	}

	public void OnClickBlockerClick()
	{
		if (ClickBlockerCallback != null)
		{
			ClickBlockerCallback();
		}
	}

	public void ActivateWithAnimation(Vector2 pos, FingerAnimation ani)
	{
		gameObject.SetActive( true );
		// Reset empties the queue and stops the current clip before the new clip starts and Tap is
		// queued.
		Reset();
		SetFingerPosition(pos);
		PlayFingerAnimation(ani);
		QueueFingerAnimation(FingerAnimation.Tap);
	}

	public void QuickFadeFinger()
	{
		LeanTween.color(FingerImg.rectTransform, new Color(1f, 1f, 1f, 0f), 0.25f);
	}

	public Vector2 DropHalfSize(Vector2 origin)
	{
		// Moves the origin right by half the finger's width and down by half its height. A 100x80
		// finger at (0,0) gives (50,-40).
		return new Vector2(origin.x + FingerImg.rectTransform.sizeDelta.x / 2f, origin.y - FingerImg.rectTransform.sizeDelta.y / 2f);
	}

	public Vector2 DropThreeQuarterSize(Vector2 origin)
	{
		return new Vector2(origin.x + FingerImg.rectTransform.sizeDelta.x * 0.75f, origin.y - FingerImg.rectTransform.sizeDelta.y * 0.75f);
	}

}
