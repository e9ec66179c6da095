// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use. They hold
// what the scripts read back (what is shown, sizes, materials); nothing is rendered or heard.
// Rigidbodies move under gravity and forces each frame; Physics.Raycast tests the colliders' boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;

		// Nothing is heard, and nothing reads back what plays.
		public void Play() { }
		public void PlayOneShot(AudioClip oneShot) { }
		public void Stop() { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	// No state machine runs, and nothing reads back its parameters or state.
	public sealed class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
		public void Play(string stateName) { }
		public void CrossFade(string stateName, float normalizedTransitionDuration) { }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { }
	}

	public sealed class AnimationState
	{
		public float speed { get; set; } = 1f;
	}

	// Legacy animation: the clips' curves and events are not run.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				if (!m_States.TryGetValue(name, out AnimationState s)) m_States[name] = s = new AnimationState();
				return s;
			}
		}

		// Plays the default clip, if there is one.
		public bool Play() => clip != null;
		public bool Play(string animation) => true;
		public void Stop() { }
	}

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constantMax { get; internal set; }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system) { m_System = system; }

			public MinMaxCurve rate => new MinMaxCurve { constantMax = m_System.emissionRate };
		}

		public bool isPlaying { get; private set; }
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public EmissionModule emission => new EmissionModule(this);

		// As in Unity, playing or stopping a system does the same to the systems below it.
		public void Play() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = true; }
		public void Stop() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.isPlaying = false; }
	}

	public class Renderer : Component
	{
		Material m_Shared, m_Instance;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get => m_Instance ?? m_Shared; set { m_Shared = value; m_Instance = null; } }

		// As in Unity, the first read makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = m_Shared != null ? new Material(m_Shared) { name = m_Shared.name + " (Instance)" } : new Material { name = "Default-Material (Instance)" };
				}
				return m_Instance;
			}
			set { m_Shared = value; m_Instance = null; }
		}

		public Material[] materials => new[] { material };

		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		// The line is not drawn, and nothing reads back its points or colours.
		public void SetPosition(int index, Vector3 position) { }
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; } = LightShadows.Soft;
	}

	public enum LightShadows { None, Soft }

	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
	}

	public sealed class Camera : Behaviour
	{
		// Unity's default vertical field of view, in degrees.
		const float FieldOfView = 60f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main => World.s_Components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera" && World.InScene(c.gameObject));

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float aspect = (float)Screen.width / Screen.height;
			float tan = (float)Math.Tan(FieldOfView * Math.PI / 360.0);
			var dir = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public class Collider : Component
	{
		// A unit box scaled by the transform.
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public sealed class Rigidbody : Component
	{
		const float FixedStep = 0.02f;

		public bool isKinematic { get; set; }
		internal Vector3 velocity { get; set; }
		internal Vector3 angularVelocity { get; set; }

		// A force acts over one physics step (0.02 s), as ForceMode.Force does, on the default mass of 1.
		public void AddForce(Vector3 force) => velocity += force * FixedStep;
		public void AddTorque(Vector3 torque) => angularVelocity += torque * FixedStep;

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in World.s_Components.OfType<Rigidbody>().ToList())
			{
				if (rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				rb.velocity += Physics.gravity * dt;
				rb.transform.position += rb.velocity * dt;
				if (rb.angularVelocity != Vector3.zero) rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * 180f / (float)Math.PI)) * rb.transform.rotation;
			}
		}
	}

	public static class Physics
	{
		const int IgnoreRaycastLayer = 2;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in World.s_Components.OfType<Collider>())
			{
				if (!c.gameObject.activeInHierarchy || c.gameObject.layer == IgnoreRaycastLayer) continue;
				if (HitBox(origin, d, c.bounds, out float dist) && dist <= best)
				{
					best = dist;
					hitInfo = new RaycastHit { collider = c, distance = dist, point = origin + d * dist };
				}
			}
			return hitInfo.collider != null;
		}

		static bool HitBox(Vector3 o, Vector3 d, Bounds b, out float dist)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { dist = 0f; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			dist = tmin;
			return tmin <= tmax;
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public sealed class Canvas : Behaviour
	{
		// The outermost canvas above (or at) this one.
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
					if (t.GetComponent<Canvas>() is Canvas c) root = c;
				return root;
			}
		}
	}
}
