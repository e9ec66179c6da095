using UnityEngine;

/// <summary>
/// The critical-hit particle effect. Its ocelot form (EnableOcelot) makes every hit a critical
/// for as long as the effect object lives.
/// </summary>
public class CritParticleEffectScript : MonoBehaviour
{
	public ParticleSystem[] critParticles = new ParticleSystem[0];
	public GameObject ocelotEffect;

	private static int s_ocelotEffectsRunning;
	private bool m_ocelotEnabled;

	/// <summary>
	/// True while an ocelot crit effect is in the scene: every hit is then a critical.
	/// </summary>
	public static bool IsOcelotCritActive
	{
		get { return s_ocelotEffectsRunning > 0; }
	}

	void Start()
	{
		for (int i = 0; i < critParticles.Length; i++)
		{
			if (critParticles[i] != null)
				critParticles[i].Play();
		}
	}

	public void EnableOcelot()
	{
		if (m_ocelotEnabled)
			return;
		m_ocelotEnabled = true;
		s_ocelotEffectsRunning++;
		if (ocelotEffect != null)
			ocelotEffect.SetActive(true);
	}

	void OnDestroy()
	{
		if (m_ocelotEnabled)
		{
			m_ocelotEnabled = false;
			s_ocelotEffectsRunning = Mathf.Max(0, s_ocelotEffectsRunning - 1);
		}
	}
}
