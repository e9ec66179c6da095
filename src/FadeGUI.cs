using UnityEngine;

/// <summary>
/// Full-screen colour flash drawn over every other OnGUI layer. The static calls drive the scene's
/// instance; without one they do nothing.
/// </summary>
public class FadeGUI : MonoBehaviour
{
	static FadeGUI _instance;

	Color fadeColor = Color.white;
	float fadeAlpha;
	int? fadeTween;
	Texture2D fadeTexture;

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	void OnGUI()
	{
		// In front of the alerts (depth 0) so the flash covers the whole screen.
		GUI.depth = -1;
		if (fadeAlpha <= 0f)
			return;
		if (fadeTexture == null)
			fadeTexture = GUIUtil.colorPixel(Color.white);
		Color old = GUI.color;
		GUI.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, fadeAlpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeTexture);
		GUI.color = old;
	}

	public void SetColor(Color color)
	{
		fadeColor = color;
	}

	/// <summary>
	/// Fades in over fadeTime, holds for holdTime, then fades out over fadeTime.
	/// </summary>
	public void FadeInWithHold(float fadeTime, float holdTime)
	{
		TweenAlpha(1f, fadeTime).setOnComplete(() =>
		{
			fadeTween = LeanTween.value(gameObject, 1f, 0f, fadeTime).setDelay(holdTime).setOnUpdate((float a) => fadeAlpha = a).uniqueId;
		});
	}

	LTDescr TweenAlpha(float to, float time)
	{
		CancelTween();
		LTDescr tween = LeanTween.value(gameObject, fadeAlpha, to, time).setOnUpdate((float a) => fadeAlpha = a);
		fadeTween = tween.uniqueId;
		return tween;
	}

	void CancelTween()
	{
		if (fadeTween.HasValue)
		{
			LeanTween.cancel(fadeTween.Value);
			fadeTween = null;
		}
	}

	public static void FadeIn(float time, Color color)
	{
		if (_instance == null)
			return;
		_instance.SetColor(color);
		_instance.TweenAlpha(1f, time);
	}

	public static void FadeOut(float time)
	{
		if (_instance == null)
			return;
		_instance.TweenAlpha(0f, time);
	}

	public static void FadeInWithHold(float fadeTime, float holdTime, Color color)
	{
		if (_instance == null)
			return;
		_instance.SetColor(color);
		_instance.FadeInWithHold(fadeTime, holdTime);
	}

	public static void ResetFade()
	{
		if (_instance == null)
			return;
		_instance.CancelTween();
		_instance.fadeAlpha = 0f;
	}
}
