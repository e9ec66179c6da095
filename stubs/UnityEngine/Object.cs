// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, ScriptableObject.
// A destroyed Object compares equal to null and converts to false, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		internal int m_InstanceID = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";

		public string name { get => GetName(); set => SetName(value); }

		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string value) => m_Name = value ?? "";

		internal Object CloneRaw()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceID = ++s_NextId;
			return copy;
		}

		internal static bool IsAlive(Object o) => o is not null && !o.m_Destroyed;

		public static implicit operator bool(Object o) => IsAlive(o);

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull || bNull) return aNull && bNull && (a is null || b is null || ReferenceEquals(a, b));
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o ? this == o : (other == null && !IsAlive(this));
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => $"{name} ({GetType().Name})";

		public static Object Instantiate(Object original) => World.Instantiate(original, null, false, null);
		public static T Instantiate<T>(T original) where T : Object => (T)World.Instantiate(original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Instantiate(original, parent, false, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)World.Instantiate(original, parent, worldPositionStays, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Instantiate(original, null, false, (position, rotation));

		public static void Destroy(Object obj) => World.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => World.Destroy(obj, t);

		// There is one scene and no scene loads, so every object already outlives "loads".
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}
		/// <summary>
		/// Only World.s_Components is scanned, so a T that is not a component, such as a
		/// ScriptableObject type, finds nothing in this stub. Unity's FindObjectsOfType also
		/// returns loaded objects of non-component types.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (Component c in World.s_Components)
				if (c is T t && World.InScene(c.gameObject) && c.gameObject.activeInHierarchy)
					found.Add(t);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

		internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
		internal override void SetName(string value) { if (m_GameObject is not null) m_GameObject.name = value; else base.SetName(value); }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => m_GameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) World.Refresh(mb);
			}
		}
	}

	public class ScriptableObject : Object { }
}
