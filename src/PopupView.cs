using UnityEngine;

/// <summary>
/// Base of the immediate-mode popups that PopupViewController queues. The controller calls
/// baseDrawView every OnGUI pass while the popup shows and baseCleanup once popUpComplete is set.
/// On the first draw the popup plays its jingle and its animationRects slide up by
/// animationDistance while fading in, unless the subclass runs CustomAnimations instead.
/// </summary>
public abstract class PopupView
{
	public bool popUpComplete;

	protected LTRect[] animationRects;
	protected ResourceManager.AudioLabel? popupJingle;
	protected float animationSpeed = 0.3f;
	protected float animationDistance = Screen.height * 0.02f;
	protected LeanTweenType animationTween = LeanTweenType.easeOutCubic;
	protected bool customAnimations;
	protected mainGUI mainGUI;

	private bool animationsFired;
	private Rect[] outsideRects = new Rect[0];

	public PopupView()
	{
		mainGUI = ResourceManager.mainGUI;
	}

	public void baseDrawView()
	{
		// Started on the first draw, not in the constructor, so a queued popup animates when it
		// actually shows.
		if (!animationsFired)
		{
			animationsFired = true;
			if (customAnimations)
				CustomAnimations();
			else
				IntroAnimations();
		}
		DrawView();
	}

	public void baseCleanup()
	{
		Cleanup();
	}

	public abstract void DrawView();

	public virtual void Cleanup() { }

	public virtual void CustomAnimations() { }

	void IntroAnimations()
	{
		if (popupJingle.HasValue)
			AudioManager.Play(popupJingle.Value);

		if (animationRects == null)
			return;

		foreach (LTRect r in animationRects)
		{
			if (r == null)
				continue;
			Vector2 dest = new Vector2(r.x, r.y);
			r.y += animationDistance;
			r.alpha = 0f;
			LeanTween.move(r, dest, animationSpeed).setEase(animationTween);
			LeanTween.alpha(r, 1f, animationSpeed).setEase(LeanTweenType.easeOutQuad);
		}
	}

	/// <summary>
	/// The four screen strips around the popup's background: above, below, left and right of it.
	/// </summary>
	protected void CalcOutsideRects(Rect inside)
	{
		outsideRects = new Rect[]
		{
			new Rect(0f, 0f, Screen.width, inside.yMin),
			new Rect(0f, inside.yMax, Screen.width, Screen.height - inside.yMax),
			new Rect(0f, inside.yMin, inside.xMin, inside.height),
			new Rect(inside.xMax, inside.yMin, Screen.width - inside.xMax, inside.height)
		};
	}

	/// <summary>
	/// True when this pass's tap landed outside the popup (on one of the CalcOutsideRects strips).
	/// </summary>
	protected bool ButtonOutsideRects()
	{
		foreach (Rect r in outsideRects)
		{
			if (r.width > 0f && r.height > 0f && GUI.Button(r, GUIContent.none, GUIStyle.none))
				return true;
		}
		return false;
	}
}
