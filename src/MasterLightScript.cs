using UnityEngine;

/// <summary>
/// The scene's main light. Pickaxe powers dim and restore it; the settings
/// switch its shadows, which follow GameData.shadowsEnabled once a save has loaded.
/// </summary>
public class MasterLightScript : MonoBehaviour
{
	const float FADE_TIME = 1f;

	public static MasterLightScript Instance;

	public Light sceneLight;
	float defaultIntensity;
	int? fadeTween;

	void Awake()
	{
		Instance = this;
		defaultIntensity = sceneLight.intensity;
		SaveSystem.LoadCompletedEvent += ApplySavedShadows;
	}

	void OnDestroy()
	{
		SaveSystem.LoadCompletedEvent -= ApplySavedShadows;
		if (Instance == this)
			Instance = null;
	}

	void ApplySavedShadows()
	{
		SetShadows(GameData.shadowsEnabled);
	}

	/// <summary>
	/// Fades the light from one fraction of its normal intensity to another; with resetAtEnd the
	/// normal intensity is restored once the fade is over.
	/// </summary>
	public void FadeLightIntensity(float from, float to, bool resetAtEnd = false)
	{
		CancelFade();
		fadeTween = LeanTween.value(gameObject, from, to, FADE_TIME)
			.setOnUpdate((float v) => sceneLight.intensity = defaultIntensity * v)
			.setOnComplete(() =>
			{
				fadeTween = null;
				if (resetAtEnd)
					sceneLight.intensity = defaultIntensity;
			}).uniqueId;
	}

	public void ResetLightIntensity()
	{
		CancelFade();
		sceneLight.intensity = defaultIntensity;
	}

	public void SetShadows(bool enabled)
	{
		sceneLight.shadows = enabled ? LightShadows.Soft : LightShadows.None;
	}

	void CancelFade()
	{
		if (fadeTween.HasValue)
		{
			LeanTween.cancel(fadeTween.Value);
			fadeTween = null;
		}
	}
}
