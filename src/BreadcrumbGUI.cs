/*
 * Queues tutorial breadcrumbs, each a bobbing marker over a screen rectangle, and shows only the
 * head of the queue. OnGUI waits for the head crumb's condition, starts its tweens once, and draws
 * a dimming frame, a pointing finger and the marker. Clicking the crumb's area while the chest
 * size is Small finishes it, running its callback, and finished crumbs are then dequeued. Separate
 * flags for each SpecialCrumbs value are set and cleared by callers. A screen rescale discards all
 * queued crumbs without running their callbacks and resets the tutorial's crumb state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BreadcrumbGUI : MonoBehaviour
{
	public static Texture2D breadCrumbTexture;
	public static Texture2D fingerTexture;

	private const float CRUMB_WIDTH_MULT = 0.05f;
	private const float CRUMB_HEIGHT_MULT = 0.12f;

	private Queue<Breadcrumb> bCrumbs;
	private bool[] specialCrumbsEnabled;

	private void Start()
	{
		breadCrumbTexture = Resources.Load("Textures/GUI/crumb") as Texture2D;
		fingerTexture = Resources.Load("Textures/GUI/finger") as Texture2D;

		GUIextensions.ScreenRescaled += EliminateCrumbs;
		ResourceManager.gameLogic.StartCoroutineWithDelay( delegate ()
		{	canClearOnRescale = true; }, 3f);
	}

	/// <summary>
	/// False for 3 seconds after Start and for 1 second after each clear, so rescale events in
	/// those windows leave the crumbs alone.
	/// </summary>
	private bool canClearOnRescale;
	
	private void EliminateCrumbs()
	{
		if(!canClearOnRescale) return;
		canClearOnRescale = false;
		ResourceManager.gameLogic.StartCoroutineWithDelay( delegate ()
		{	canClearOnRescale = true;}, 1f);
		
		foreach(var crumb in bCrumbs)
		{
			// The callback is removed first so discarded crumbs don't run it; FinishCrumb still
			// cancels their looping tweens.
			crumb.callback = null;
			crumb.FinishCrumb();
		}
		bCrumbs.Clear();
		
		for(int i = 0; i < specialCrumbsEnabled.Length; ++i)
		{
			specialCrumbsEnabled[i] = false;
		}
		
		ResourceManager.TutorialController.ResetAllCrumbs();
		ResourceManager.TutorialController.ReleaseTutorialLock();
		ResourceManager.TutorialController.TutorialChecks(true);
	}

	/// <summary>
	/// The constructor builds the fields, and specialCrumbsEnabled gets one flag per SpecialCrumbs
	/// value, seven here.
	/// </summary>
	private BreadcrumbGUI()
	{
		bCrumbs = new Queue<Breadcrumb>();
		specialCrumbsEnabled = new bool[Enum.GetNames(typeof(SpecialCrumbs)).Length];
	}
	
	private void OnGUI()
	{
		if(bCrumbs.Count > 0)
		{
			GUI.depth = 4;
			
			// Only the head crumb is handled; if its condition is false, nothing is drawn and
			// every crumb behind it waits.
			Breadcrumb crumb = bCrumbs.Peek();

			if(crumb.MeetsConditions())
			{
				if(!crumb.isAnimating)
				{
					crumb.beginAnimation();
				}
				
				// Drawing starts in the same pass as beginAnimation, since it raises the indicator
				// alpha above zero.
				if(crumb.indicatorLoc.alpha > 0f)
				{
					if(crumb.outsideRects[0].alpha > 0f && !PickaxePowerController.IsActive)
					{
						for(int i = 0; i < 4; ++i)
						{
							GUI.DrawTexture(crumb.outsideRects[i].rect,ResourceManager.black30Pixel);
						}
					}

					if(crumb.fingerRect.alpha > 0f && !PickaxePowerController.IsActive)
					{
						GUI.DrawTexture(crumb.fingerRect.rect,fingerTexture);
					}

					GUI.DrawTexture(crumb.indicatorLoc.rect,breadCrumbTexture);
					// The invisible button covers the crumb's area, but a click only finishes the
					// crumb while the chest size is Small.
					if(GUI.Button(crumb.clickLoc,GUIContent.none,GUIStyle.none) && GameData.currentChestSize == Struts.ChestSizes.Small)
						crumb.FinishCrumb();
				}
				
				// A finished crumb is removed in the same pass, and the next crumb is handled on
				// the following pass.
				if(crumb.complete)
				{
					bCrumbs.Dequeue();
				}
			}
		}
	}
	
	private class Breadcrumb
	{
		public bool complete;
		public Rect clickLoc;
		public LTRect indicatorLoc, fingerRect;
		public LTRect[] outsideRects;
		public bool isAnimating;
		public Action callback;
		public Func<bool> condition;
		public List<int> tweenIds = new System.Collections.Generic.List<int>();

		public Breadcrumb(Rect loc)
		{
			clickLoc = new Rect(loc);
			indicatorLoc = new LTRect(IndicatorRectFromBounds(clickLoc));
			indicatorLoc.alpha = 0f;
			
			// The finger is a square of 20% of the GUI width, placed right of the target with its
			// bottom at the target's top, and starts hidden at alpha 0.
			fingerRect = new LTRect(
				clickLoc.xMax,
				clickLoc.y - (mainGUI.MainGUIArea.width * 0.2f),
				mainGUI.MainGUIArea.width * 0.2f,
				mainGUI.MainGUIArea.width * 0.2f,
				0f);
			
			outsideRects = new LTRect[4];
			// The four strips are the left and right sides of the target's row plus full-width
			// bands above and below, together covering everything but clickLoc.
			outsideRects[0] = new LTRect(0f,clickLoc.y,clickLoc.x,clickLoc.height,0f);
			outsideRects[1] = new LTRect(clickLoc.xMax,clickLoc.y,Screen.width - clickLoc.xMax, clickLoc.height, 0f);
			outsideRects[2] = new LTRect(0f,0f,Screen.width,clickLoc.y, 0f);
			outsideRects[3] = new LTRect(0f,clickLoc.yMax,Screen.width,Screen.height - clickLoc.yMax, 0f);
		}
		
		public void AddCallback(Action cback)
		{
			callback = cback;
		}
		
		public void AddCondition(Func<bool> cond)
		{
			condition = cond;
		}

		public bool MeetsConditions()
		{
			if(condition != null)
			{
				return condition();
			}
			return true;
		}

		public void beginAnimation()
		{
			this.isAnimating = true;
			// Only the two looping moves are recorded in tweenIds for FinishCrumb to cancel; the
			// alpha fades are not recorded.
			this.tweenIds.Add(LeanTween.move(indicatorLoc, new Vector2(indicatorLoc.x,indicatorLoc.y - (indicatorLoc.height/4)), 0.5f)
				.setEase(LeanTweenType.easeInOutSine).setLoopPingPong(-1).uniqueId);

			indicatorLoc.alpha = 0.01f;
			LeanTween.alpha(indicatorLoc, 1f, 0.75f);

			var tempVec = new Vector2(fingerRect.x, fingerRect.y);
			// The finger is shifted up and right by 20% of its width, then ping-pongs back toward
			// its start point after an 8-second delay.
			fingerRect.x += (fingerRect.width * 0.2f);
			fingerRect.y -= (fingerRect.width * 0.2f);

			LeanTween.alpha(fingerRect, 1f, 2f).setDelay(8f);
			this.tweenIds.Add(LeanTween.move(fingerRect, tempVec, 1.5f)
				.setEase(LeanTweenType.easeInCubic).setLoopPingPong(-1).setDelay(8f).uniqueId);

			for(int i = 0; i < outsideRects.Length; ++i)
			{
				// The dimming strips stay invisible for 30 seconds, then fade in over 10 seconds.
				LeanTween.alpha(outsideRects[i], 1f,10f).setDelay(30);
			}
		}
		
		public void FinishCrumb()
		{
			this.complete = true;
			if(callback != null)
			{
				callback();
			}

			foreach (var tween in this.tweenIds)
			{
				LeanTween.cancel(tween);
			}
		}

	}

	public enum SpecialCrumbs
	{
		Boots,
		Carrot,
		Chest,
		ClayPickaxe,
		BiomeDesert,
		BiomeUnlock,
		AbilityUpgrade
	}

	public void CreateCrumb(Rect loc)
	{
		Breadcrumb crumb = new Breadcrumb(loc);
		bCrumbs.Enqueue(crumb);
	}
	public void CreateCrumbWithCallback(Rect loc, Action callback)
	{
		Breadcrumb crumb = new Breadcrumb(loc);
		crumb.AddCallback(callback);

		bCrumbs.Enqueue(crumb);
	}
	public void CreateCrumbWithCallbackAndCondition(Rect loc, Func<bool> condition, Action callback)
	{
		Breadcrumb crumb = new Breadcrumb(loc);
		crumb.AddCallback(callback);
		crumb.AddCondition(condition);
		
		bCrumbs.Enqueue(crumb);
	}

	public void CreateSpeicalCrumb(SpecialCrumbs type)
	{
		// Indexed by the enum's integer value, matching the array sized in the constructor.
		specialCrumbsEnabled[((int)type)] = true;
	}

	public bool IsSpecialCrumbEnabled(SpecialCrumbs type)
	{
		return specialCrumbsEnabled[((int) type)];
	}

	public void ClearSpecialCrumb(SpecialCrumbs type)
	{
		specialCrumbsEnabled[((int) type)] = false;
	}

	/// <summary>
	/// The marker is 5% of the GUI width wide and 12% tall, centred horizontally on the bounds and
	/// vertically on their top edge. With GUI width 1000 and bounds x 100, width 200, y 300, this
	/// gives a 50 by 120 rect at 175, 240.
	/// </summary>
	public static Rect IndicatorRectFromBounds(Rect bounds)
	{
		return new Rect(bounds.x + ((bounds.width - (mainGUI.MainGUIArea.width * CRUMB_WIDTH_MULT)) / 2),
			bounds.y - ((mainGUI.MainGUIArea.width * CRUMB_HEIGHT_MULT))/2,
			mainGUI.MainGUIArea.width * CRUMB_WIDTH_MULT,
			mainGUI.MainGUIArea.width * CRUMB_HEIGHT_MULT);
	}

	/// <summary>
	/// Applies the same bob and fade as beginAnimation to a caller's LTRect; a FadeSpeed of 0 shows
	/// it at once, and no tween ids are kept.
	/// </summary>
	public static void StartTween(LTRect aniRect, float FadeSpeed = 0.5f)
	{
		LeanTween.move(aniRect,new Vector2(aniRect.x,aniRect.y - (aniRect.height/4)), 0.5f)
			.setEase(LeanTweenType.easeInOutSine).setLoopPingPong();

		if(FadeSpeed == 0f)
		{
			aniRect.alpha = 1f;
		}
		else
		{
			aniRect.alpha = 0.01f;
			LeanTween.alpha(aniRect, 1f, FadeSpeed);
		}
	}
}
