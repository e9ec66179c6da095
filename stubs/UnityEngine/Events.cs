// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine): UnityEvent; attributes the scripts
// put on their types.
using System;

namespace UnityEngine.Events
{
	// Its listeners are wired in the scene, and the scene here wires none, so Invoke calls nobody.
	[Serializable]
	public class UnityEvent<T0>
	{
		public void Invoke(T0 arg0) { }
	}
}

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
	}

	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}

	// AddComponent refuses a second one on the same object.
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }
}
