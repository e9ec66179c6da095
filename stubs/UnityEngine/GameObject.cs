// Stand-in for the Unity engine (UnityEngine): GameObject, with its components and activation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			World.Register(this);
		}

		public Transform transform => m_Transform;
		public int layer { get; set; }
		/// <summary>
		/// The setter takes any string in this stub, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent is null ? !m_IsAsset : m_Transform.m_Parent.m_GameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			World.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => World.AddComponent(this, componentType, null);

		public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T t in GetComponentsInChildren<T>(includeInactive)) return t;
			return default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.m_Components.OfType<T>());
			foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, includeInactive, found);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour mb in m_Components.OfType<MonoBehaviour>().ToList())
				received |= World.CallByName(mb, methodName, value);
			if (!received)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		// Active objects only; a name with '/' is a path from a root object.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in World.s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains('/') ? ("/" + World.PathOf(go)).EndsWith(name.StartsWith("/") ? name : "/" + name) : go.name == name)
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => World.s_Objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}
}
