// Stand-in for the Unity engine: the driver the host and the tests run it with (namespace StandIn).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StandIn
{
	public static class Engine
	{
		static DateTime s_StartUtc = DateTime.UtcNow;

		// Raised once per frame, after Update, for stand-ins that run each frame (tweens, dispatchers).
		public static event Action FrameUpdate
		{
			add => World.s_FrameUpdate += value;
			remove => World.s_FrameUpdate -= value;
		}

		static readonly List<Action> s_NextFrame = new List<Action>();

		// Runs the action once, in the next frame's FrameUpdate: how the stand-ins' services answer after
		// the call returns, as their replies arrive later. Reset drops the answers still due, which
		// belong to the old world's objects.
		internal static void NextFrame(Action action)
		{
			Action run = null;
			run = () => { FrameUpdate -= run; s_NextFrame.Remove(run); action(); };
			s_NextFrame.Add(run);
			FrameUpdate += run;
		}

		// Raised at the end of Reset, for stand-ins that keep state of their own.
		public static event Action AfterReset;

		// A fresh world: every object destroyed, engine state cleared, the clock restarted from the real
		// UTC now, the data folder set (null: env GAME_DATA_DIR, else a folder under $HOME).
		public static void Reset(string dataDir = null)
		{
			foreach (Action run in s_NextFrame) FrameUpdate -= run;
			s_NextFrame.Clear();
			World.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.Reset();
			AndroidJavaClass.Reset();
			AudioListener.volume = 1f;
			Social.Active = null;
			EventSystem.current = null;
			Application.s_OpenedUrls.Clear();
			Application.s_QuitRequested = false;
			Application.SetDataPath(dataDir);
			Debug.s_Errors.Clear();
			s_StartUtc = DateTime.UtcNow;
			AfterReset?.Invoke();
		}

		public static void RunFrame() => World.RunFrame();

		// Runs the frames of that many seconds; stops early once the game asks to quit.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
		}

		// The app goes to the background for that long and comes back. Only the real-time clock moves
		// (Time.time does not run in the background).
		public static void Pause(float seconds)
		{
			World.SendToAll("OnApplicationPause", true);
			Time.s_Realtime += seconds;
			World.SendToAll("OnApplicationPause", false);
		}

		public static void Quit() => World.SendToAll("OnApplicationQuit");

		public static bool QuitRequested => Application.s_QuitRequested;

		// Real UTC at the start plus the simulated time, pauses included.
		public static DateTime UtcNow => s_StartUtc.AddSeconds(Time.s_Realtime);

		// The pointer, in screen coordinates from the top-left (as IMGUI). Down and Up each run a frame.
		public static void PointerDown(float x, float y)
		{
			Input.s_Pos = new Vector2(x, y);
			Input.s_Held = Input.s_DownThisFrame = true;
			RunFrame();
		}

		public static void PointerUp(float x, float y)
		{
			Input.s_Pos = new Vector2(x, y);
			Input.s_Held = false;
			GUI.s_Click = new Vector2(x, y);
			RunFrame();
		}

		public static void Click(float x, float y)
		{
			PointerDown(x, y);
			PointerUp(x, y);
		}

		// Press, move by (dx, dy) over five frames, release there. A drag is no click: no IMGUI button
		// takes it.
		public static void Drag(float x, float y, float dx, float dy)
		{
			PointerDown(x, y);
			for (int i = 1; i <= 5; i++)
			{
				Input.s_Pos = new Vector2(x + dx * i / 5f, y + dy * i / 5f);
				RunFrame();
			}
			Input.s_Held = false;
			RunFrame();
		}

		public static IReadOnlyList<GuiDraw> LastFrameDraws => GUI.s_LastDraws;
		public static IReadOnlyList<string> OpenedUrls => Application.s_OpenedUrls;
		// Errors and exceptions logged since the last Reset.
		public static IReadOnlyList<string> Errors => Debug.s_Errors;

		// The object becomes a prefab asset (out of the scene: its scripts stop running and get no
		// messages); Resources.Load(path) returns it. Register it before adding its components.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			World.MarkAsset(prefab);
			Resources.s_Prefabs[path] = prefab;
		}

		// Adds a component as a loaded scene does: setup fills its fields before Awake and OnEnable.
		public static T AddComponent<T>(GameObject go, Action<T> setup) where T : Component =>
			(T)World.AddComponent(go, typeof(T), c => setup((T)c));

		// The live components of the scene (not destroyed, not on prefabs) of that type, in creation order.
		public static List<Component> Components(Type type) =>
			World.s_Components.Where(c => type.IsInstanceOfType(c) && World.InScene(c.gameObject)).ToList();

		public static List<T> Components<T>() where T : class => Components(typeof(T)).Cast<T>().ToList();

		// The object's path from its root, e.g. "Canvas/Popup/Title".
		public static string PathOf(GameObject go) => World.PathOf(go);
	}
}
