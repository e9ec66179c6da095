// Stand-in for the M8 framework's (namespace M8) PoolController: named pools of object types, each
// made from a template. Spawn reuses a released copy or clones the template, puts it under the given
// parent and activates it; ReleaseAuto deactivates a spawned object and gives it back to its pool.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace M8
{
	public class PoolController
	{
		static readonly Dictionary<string, PoolController> s_Pools = new Dictionary<string, PoolController>();
		// Each spawned object, with the pool and type it came from.
		static readonly Dictionary<Transform, (PoolController pool, string type)> s_Spawned = new Dictionary<Transform, (PoolController, string)>();

		class PoolType
		{
			public Transform template;
			public Transform defaultParent;
			public int maxCapacity;
			public readonly Stack<Transform> free = new Stack<Transform>();
		}

		readonly string m_Name;
		readonly Dictionary<string, PoolType> m_Types = new Dictionary<string, PoolType>();
		GameObject m_Holder;

		static PoolController()
		{
			Engine.AfterReset += () => { s_Pools.Clear(); s_Spawned.Clear(); };
		}

		PoolController(string name) { m_Name = name; }

		// The pool of that name; made on first use, the same one after.
		public static PoolController CreatePool(string name)
		{
			if (!s_Pools.TryGetValue(name, out PoolController pool)) s_Pools[name] = pool = new PoolController(name);
			return pool;
		}

		// A type is named after its template. Adding a type that is there already keeps the first.
		// Copies are made as spawns need them; up to maxCapacity released copies are kept for reuse.
		public void AddType(Transform template, int startCapacity, int maxCapacity, Transform defaultParent = null)
		{
			if (m_Types.TryGetValue(template.name, out PoolType existing) && existing.template) return;
			m_Types[template.name] = new PoolType { template = template, defaultParent = defaultParent, maxCapacity = Mathf.Max(startCapacity, maxCapacity) };
		}

		public static Transform Spawn(string group, string type, string name, Transform parent)
		{
			if (!s_Pools.TryGetValue(group, out PoolController pool))
			{
				Debug.LogError("PoolController: no pool '" + group + "'.");
				return null;
			}
			return pool.Spawn(type, name, parent);
		}

		Transform Spawn(string type, string name, Transform parent)
		{
			if (!m_Types.TryGetValue(type, out PoolType t) || !t.template)
			{
				Debug.LogError("PoolController '" + m_Name + "': no type '" + type + "'.");
				return null;
			}
			if (parent == null) parent = t.defaultParent;
			Transform spawned = null;
			while (t.free.Count > 0 && spawned == null) spawned = t.free.Pop();
			if (spawned == null)
			{
				spawned = Object.Instantiate(t.template, parent);
				s_Spawned[spawned] = (this, type);
			}
			else spawned.SetParent(parent, false);
			if (!string.IsNullOrEmpty(name)) spawned.name = name;
			spawned.gameObject.SetActive(true);
			return spawned;
		}

		// Deactivates the object and puts it back in its pool (kept out of the scene's layout under
		// the pool's holder); an object no pool spawned is destroyed.
		public static void ReleaseAuto(Transform entity)
		{
			if (entity == null) return;
			if (!s_Spawned.TryGetValue(entity, out var from))
			{
				Object.Destroy(entity.gameObject);
				return;
			}
			from.pool.Release(entity, from.type);
		}

		void Release(Transform entity, string type)
		{
			PoolType t = m_Types[type];
			if (t.free.Contains(entity)) return;
			entity.gameObject.SetActive(false);
			if (t.free.Count >= t.maxCapacity)
			{
				s_Spawned.Remove(entity);
				Object.Destroy(entity.gameObject);
				return;
			}
			if (m_Holder == null) m_Holder = new GameObject("Pool " + m_Name);
			entity.SetParent(m_Holder.transform, false);
			t.free.Push(entity);
		}
	}
}
