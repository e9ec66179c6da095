using System.Collections;
using UnityEngine;

/// <summary>
/// The main camera's colour effects: a grayscale amount (0 full colour, 1 black and white) that
/// fades between values, drawn through grayScaleMaterial when one is set.
/// </summary>
public class CameraEffect : MonoBehaviour
{
	public static CameraEffect Instance;

	public Material grayScaleMaterial;
	public float GrayScaleAmount { get; private set; }

	private const string GrayScaleProperty = "_GrayScaleAmount";
	private Coroutine m_fadeRoutine;

	void Awake()
	{
		Instance = this;
		GrayScaleAmount = 0f;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Fades the grayscale from one amount to another over the seconds; with disableAtEnd the
	/// effect is switched off once it gets there.
	/// </summary>
	public void FadeGrayScale(float from, float to, float seconds, bool disableAtEnd)
	{
		StartFade(FadeRoutine(from, to, seconds, disableAtEnd));
	}

	/// <summary>
	/// Fades to black and white, holds it for the duration, and fades back to colour.
	/// </summary>
	public void BlackAndWhite(float fadeInSeconds, float duration, float fadeOutSeconds)
	{
		StartFade(BlackAndWhiteRoutine(fadeInSeconds, duration, fadeOutSeconds));
	}

	private void StartFade(IEnumerator routine)
	{
		if (m_fadeRoutine != null)
			StopCoroutine(m_fadeRoutine);
		m_fadeRoutine = StartCoroutine(routine);
	}

	private IEnumerator BlackAndWhiteRoutine(float fadeInSeconds, float duration, float fadeOutSeconds)
	{
		yield return FadeRoutine(GrayScaleAmount, 1f, fadeInSeconds, false);
		yield return new WaitForSeconds(duration);
		yield return FadeRoutine(1f, 0f, fadeOutSeconds, true);
	}

	private IEnumerator FadeRoutine(float from, float to, float seconds, bool disableAtEnd)
	{
		float elapsed = 0f;
		SetAmount(from);
		while (elapsed < seconds)
		{
			// Unscaled, so a slow-motion power does not slow its own fade.
			elapsed += Time.unscaledDeltaTime;
			SetAmount(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / seconds)));
			yield return null;
		}
		SetAmount(disableAtEnd ? 0f : to);
	}

	private void SetAmount(float amount)
	{
		GrayScaleAmount = amount;
		if (grayScaleMaterial != null)
			grayScaleMaterial.SetFloat(GrayScaleProperty, amount);
	}
}
