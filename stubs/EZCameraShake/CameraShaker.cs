// Stand-in for EZ Camera Shake (namespace EZCameraShake): a CameraShaker on the camera object moves
// and turns that object's transform while its shakes last (fade in, hold, fade out).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;

		class Shake
		{
			public float magnitude, roughness, fadeIn, fadeOut, age, tick;
			public Vector3 posInfluence, rotInfluence;
		}

		readonly List<Shake> m_Shakes = new List<Shake>();
		Vector3 m_RestPosition, m_RestEuler;

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this) Instance = null;
		}

		/// <summary>
		/// Returns nothing in this stub, unlike EZ Camera Shake, which returns the shake instance
		/// so a caller can fade or stop it.
		/// </summary>
		public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime, Vector3 posInfluence, Vector3 rotInfluence)
		{
			if (m_Shakes.Count == 0)
			{
				m_RestPosition = transform.localPosition;
				m_RestEuler = transform.localEulerAngles;
			}
			m_Shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime, posInfluence = posInfluence, rotInfluence = rotInfluence });
		}

		void Update()
		{
			if (m_Shakes.Count == 0) return;
			Vector3 pos = Vector3.zero, rot = Vector3.zero;
			foreach (Shake s in m_Shakes.ToArray())
			{
				s.age += Time.deltaTime;
				s.tick += Time.deltaTime * s.roughness;
				float fade = s.age < s.fadeIn ? s.age / s.fadeIn : 1f - (s.age - s.fadeIn) / Mathf.Max(s.fadeOut, 1e-4f);
				if (fade <= 0f) { m_Shakes.Remove(s); continue; }
				var n = new Vector3(Noise(s.tick, 0), Noise(s.tick, 1), Noise(s.tick, 2)) * (s.magnitude * fade);
				pos += Vector3.Scale(n, s.posInfluence);
				rot += Vector3.Scale(n, s.rotInfluence);
			}
			transform.localPosition = m_RestPosition + pos;
			transform.localEulerAngles = m_RestEuler + rot;
		}

		/// <summary>
		/// This stub shakes with a product of sines, where EZ Camera Shake samples Perlin noise.
		/// </summary>
		static float Noise(float t, int axis) => (float)(Math.Sin(t * 1.7 + axis * 3.1) * Math.Cos(t * 2.3 + axis * 1.3));
	}
}
