// Stand-in for the Unity engine (UnityEngine): the engine's own loop. It keeps the objects, sends the
// script messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) as Unity
// does, steps coroutines and Invokes, clones objects for Instantiate, and destroys at frame end.
// StandIn.Engine drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
		static int s_Loading;
		static bool s_EndOfFrame;
		internal static Action s_FrameUpdate;

		class InvokeEntry { public MonoBehaviour mb; public string method; public float time, repeat; }

		internal static bool IsStubType(Type t) => t.Assembly == typeof(World).Assembly;
		internal static void Register(GameObject go) => s_Objects.Add(go);

		internal static bool InScene(GameObject go) => Object.IsAlive(go) && !go.m_Transform.root.m_GameObject.m_IsAsset;
		static bool IsLive(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy;

		internal static string PathOf(GameObject go) => go.transform.m_Parent is null ? go.name : PathOf(go.transform.m_Parent.m_GameObject) + "/" + go.name;

		static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].m_Transform.m_Children) list.Add(c.m_GameObject);
			return list;
		}

		internal static void MarkAsset(GameObject go)
		{
			go.m_IsAsset = true;
			RefreshHierarchy(go);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Type[] s_BaseTypes = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(ScriptableObject), typeof(Object), typeof(object) };

		// Private, protected or public, declared on the type or inherited, as Unity finds them.
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (s_Methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			for (Type t = type; t != null && !s_BaseTypes.Contains(t) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
			return s_Methods[(type, name, argCount)] = found;
		}

		internal static bool HasMessage(Object o, string name) => FindMethod(o.GetType(), name, 0) != null;

		static object Send(Object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static bool CallByName(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m == null || (value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void SendAssetMessages(ScriptableObject so)
		{
			Send(so, "Awake");
			Send(so, "OnEnable");
		}

		internal static void SendToAll(string name, params object[] args)
		{
			foreach (MonoBehaviour mb in s_Components.OfType<MonoBehaviour>().ToList())
				if (IsLive(mb) && mb.m_Awoken) Send(mb, name, args);
		}

		// ---- lifecycle ----

		// Brings a behaviour to the state its object and flag ask for: Awake once it is first active,
		// OnEnable/OnDisable as it becomes enabled or not; an inactive object loses its coroutines.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (s_Loading > 0 || mb.m_GameObject is null) return;
			bool live = IsLive(mb);
			if (live && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
				live = IsLive(mb);
			}
			bool enable = live && mb.m_Enabled && mb.m_Awoken;
			if (enable && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				Send(mb, "OnEnable");
			}
			else if (!enable && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Send(mb, "OnDisable");
			}
			if (!IsLive(mb)) StopCoroutines(c => c.m_Owner == mb);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			if (s_Loading > 0 || go is null) return;
			foreach (GameObject o in Subtree(go))
				foreach (MonoBehaviour mb in o.m_Components.OfType<MonoBehaviour>().ToList())
					Refresh(mb);
		}

		internal static Component AddComponent(GameObject go, Type type, Action<Component> setup)
		{
			if (!Object.IsAlive(go)) throw new InvalidOperationException("The GameObject has been destroyed.");
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError($"AddComponent asking for invalid type {type.Name}");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform)) EnsureRect(go);
				return go.m_Transform;
			}
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
			{
				Debug.LogError($"Can't add component '{type.Name}' to {go.name} because it already has one.");
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (go.GetComponent(req.m_Type) == null) AddComponent(go, req.m_Type, null);
			if (IsUiType(type)) EnsureRect(go);

			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			s_Components.Add(c);
			// In this stub a new game behaviour's null GameObject, engine-component and asset
			// fields get blank children or placeholders, whereas Unity's AddComponent leaves such
			// object references null.
			if (c is MonoBehaviour mb && !IsStubType(type)) FillSceneReferences(mb);
			setup?.Invoke(c);
			if (c is MonoBehaviour b) Refresh(b);
			return c;
		}

		internal static bool IsUiType(Type t) =>
			typeof(UIBehaviour).IsAssignableFrom(t) || t == typeof(CanvasGroup) || t == typeof(Canvas) || t == typeof(RectTransform);

		// uGUI components live on objects with a RectTransform: the plain Transform is swapped for one.
		static void EnsureRect(GameObject go)
		{
			Transform old = go.m_Transform;
			if (old is RectTransform) return;
			var rt = new RectTransform { m_GameObject = go, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform child in rt.m_Children) child.m_Parent = rt;
			if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			go.m_Components[0] = rt;
			go.m_Transform = rt;
			int i = s_Components.IndexOf(old);
			if (i >= 0) s_Components[i] = rt;
			old.m_Destroyed = true;
		}

		// A loaded scene hands each serialized reference its object: here a null field of an engine
		// type gets a blank child named after it, an engine-typed array or list an empty one, an
		// asset field a blank placeholder. Fields of the game's own types are left alone.
		static void FillSceneReferences(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != null && !IsStubType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!FieldRules.IsSerialized(f) || f.GetValue(mb) != null) continue;
					object v = SceneValue(mb.m_GameObject, f.Name, f.FieldType);
					if (v != null) f.SetValue(mb, v);
				}
			}
		}

		static bool IsSceneRefType(Type t) => t == typeof(GameObject) ||
			(typeof(Component).IsAssignableFrom(t) && IsStubType(t) && !t.IsAbstract && !s_BaseTypes.Contains(t));

		static object SceneValue(GameObject go, string name, Type t)
		{
			if (IsSceneRefType(t))
			{
				var child = new GameObject(name, IsUiType(t));
				child.m_Transform.SetParent(go.m_Transform, false);
				if (t == typeof(GameObject)) return child;
				return typeof(Transform).IsAssignableFrom(t) ? child.m_Transform : child.AddComponent(t);
			}
			if (Resources.IsPlaceholderType(t)) return Resources.Placeholder(name, t);
			Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element != null && (IsSceneRefType(element) || Resources.IsPlaceholderType(element)))
				return t.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(t);
			if (IsStubType(t) && t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
				return Activator.CreateInstance(t, true);
			return null;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? place)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				CopyFields(so, copy, new Dictionary<Object, Object>());
				copy.name = so.name + "(Clone)";
				SendAssetMessages(copy);
				return copy;
			}
			if (original is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
			if (!(original is GameObject) && !(original is Component))
			{
				Object raw = original.CloneRaw();
				raw.name = original.name + "(Clone)";
				return raw;
			}

			GameObject source = original is Component oc ? oc.m_GameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			s_Loading++;
			try
			{
				root = CloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
				{
					if (pair.Key is Component src && !(src is Transform))
						CopyFields(src, pair.Value, map);
				}
				root.name = source.name + "(Clone)";
				if (parent is not null) root.m_Transform.SetParent(parent, worldPositionStays);
				if (place.HasValue)
				{
					root.m_Transform.position = place.Value.pos;
					root.m_Transform.rotation = place.Value.rot;
				}
			}
			finally { s_Loading--; }
			RefreshHierarchy(root);
			return original is Component ? map[original] : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.m_Transform is RectTransform) { tag = src.tag, layer = src.layer };
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.m_Transform, dt = go.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if (st is RectTransform sr && dt is RectTransform dr)
			{
				dr.anchoredPosition = sr.anchoredPosition;
				dr.sizeDelta = sr.sizeDelta;
				dr.anchorMin = sr.anchorMin;
				dr.anchorMax = sr.anchorMax;
				dr.pivot = sr.pivot;
			}
			map[src] = go;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				s_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cc = CloneTree(child.m_GameObject, map);
				cc.m_Transform.m_Parent = dt;
				dt.m_Children.Add(cc.m_Transform);
			}
			return go;
		}

		// Game types copy their serialized fields (Unity's rules); the stand-in's own components copy
		// all their state. References into the cloned hierarchy point at the clones.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					bool copy = t == typeof(Behaviour) ? f.Name == nameof(Behaviour.m_Enabled)
						: t == typeof(Component) || t == typeof(MonoBehaviour) ? false
						: IsStubType(t) ? !f.IsInitOnly
						: FieldRules.IsSerialized(f);
					if (copy) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
			object result = t.IsValueType ? v : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in FieldRules.SerializedFields(t))
				f.SetValue(result, CopyValue(f.GetValue(v), map, depth + 1));
			return result;
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (!Object.IsAlive(obj)) return;
			s_PendingDestroy.Add((obj, Time.time + t));
		}

		static void ProcessDestroys()
		{
			while (true)
			{
				var due = s_PendingDestroy.Where(p => p.time <= Time.time).ToList();
				if (due.Count == 0) return;
				s_PendingDestroy.RemoveAll(p => p.time <= Time.time);
				foreach ((Object obj, float _) in due) DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Subtree(go);
				foreach (MonoBehaviour mb in all.SelectMany(o => o.m_Components.OfType<MonoBehaviour>()).ToList())
				{
					if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Send(mb, "OnDisable"); }
				}
				foreach (MonoBehaviour mb in all.SelectMany(o => o.m_Components.OfType<MonoBehaviour>()).ToList())
					if (mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
				foreach (GameObject o in all)
				{
					foreach (Component c in o.m_Components.ToList()) MarkDestroyed(c);
					o.m_Destroyed = true;
					s_Objects.Remove(o);
				}
				go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Send(mb, "OnDisable"); }
					if (mb.m_Awoken) Send(mb, "OnDestroy");
				}
				MarkDestroyed(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void MarkDestroyed(Component c)
		{
			c.m_Destroyed = true;
			s_Components.Remove(c);
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(co => co.m_Owner == mb);
				s_Invokes.RemoveAll(i => i.mb == mb);
			}
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!IsLive(owner))
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the routine to its next yield; a yielded IEnumerator runs nested, in place.
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { co.m_Done = true; break; }
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; break; }
				if (!moved) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_ReadyFrame = Time.frameCount + (y is WaitForEndOfFrame && !s_EndOfFrame ? 0 : 1);
				if (y is WaitForSeconds w) co.m_WakeTime = Time.time + w.m_Seconds;
				return;
			}
			s_Coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.m_Done || Time.frameCount < co.m_ReadyFrame) return false;
			if (co.m_Wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.m_Wait is WaitForSeconds) return Time.time >= co.m_WakeTime;
			if (co.m_Wait is Coroutine other) return other.m_Done;
			return true;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			s_EndOfFrame = endOfFrame;
			foreach (Coroutine co in s_Coroutines.ToList())
				if (Ready(co, endOfFrame)) Advance(co);
			s_EndOfFrame = false;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_Coroutines.Where(which).ToList()) co.m_Done = true;
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { mb = mb, method = method, time = Time.time + delay, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (e.repeat > 0f) e.time += e.repeat;
				else s_Invokes.Remove(e);
				if (!Object.IsAlive(e.mb)) { s_Invokes.Remove(e); continue; }
				if (!CallByName(e.mb, e.method, null))
					Debug.LogError($"Trying to Invoke method: {e.mb.GetType().Name}.{e.method} couldn't be called.");
			}
		}

		// ---- the frame ----

		static List<MonoBehaviour> Behaviours() => s_Components.OfType<MonoBehaviour>().ToList();

		static void SendToRunning(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (IsLive(mb) && mb.m_Enabled && mb.m_Started) Send(mb, message);
		}

		internal static void RunFrame()
		{
			Time.Advance();
			bool started;
			do
			{
				started = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!IsLive(mb) || !mb.m_Enabled || !mb.m_Awoken || mb.m_Started) continue;
					mb.m_Started = started = true;
					if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
				}
			} while (started);

			Rigidbody.Step(Time.deltaTime);
			SendToRunning("Update");
			try { s_FrameUpdate?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			RunInvokes();
			StepCoroutines(false);
			SendToRunning("LateUpdate");

			GUI.BeginFrame();
			// Each script's OnGUI runs once a frame here, ordered by the GUI.depth it set the
			// frame before, whereas Unity calls OnGUI several times a frame, once for each GUI
			// event such as Layout and Repaint.
			foreach (MonoBehaviour mb in Behaviours().Where(b => HasMessage(b, "OnGUI")).OrderBy(b => b.m_GuiDepth))
			{
				if (!IsLive(mb) || !mb.m_Enabled || !mb.m_Started) continue;
				GUI.BeginScript(mb.m_GuiDepth);
				Send(mb, "OnGUI");
				mb.m_GuiDepth = GUI.depth;
				GUI.EndScript();
			}
			GUI.EndFrame();

			StepCoroutines(true);
			// Destroy calls take effect here, after OnGUI and the end-of-frame coroutines, whereas
			// Unity carries them out after the Update loop and before rendering.
			ProcessDestroys();
			Input.EndFrame();
		}

		// A fresh world: every object destroyed (their OnDisable/OnDestroy run), all queues emptied.
		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.Where(g => g.m_Transform.m_Parent is null).ToList())
				DestroyNow(go);
			foreach (Component c in s_Components.ToList()) MarkDestroyed(c);
			s_Objects.Clear();
			s_Components.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_Loading = 0;
		}
	}

	internal static class FieldRules
	{
		// Unity's rules: public or [SerializeField] instance fields, not [NonSerialized], readonly or
		// const, of a type Unity serializes.
		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
			(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType, true);

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
			return chain.SelectMany(t => t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(IsSerialized);
		}

		static bool IsSerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && World.IsStubType(t));
		}
	}
}
