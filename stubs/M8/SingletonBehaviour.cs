// Stand-in for the M8 framework's (namespace M8) SingletonBehaviour: the first object of the type to
// awake becomes the static `instance` and gets OnInstanceInit; its destruction clears it.
using UnityEngine;

namespace M8
{
	public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_Instance;

		public static T instance => s_Instance;

		protected virtual void OnInstanceInit() { }

		protected virtual void Awake()
		{
			if (s_Instance != null && s_Instance != this)
			{
				Debug.LogWarning("SingletonBehaviour<" + typeof(T).Name + ">: an instance already exists; " + name + " is not used.");
				return;
			}
			s_Instance = this as T;
			OnInstanceInit();
		}

		protected virtual void OnDestroy()
		{
			if (ReferenceEquals(s_Instance, this)) s_Instance = null;
		}
	}
}
