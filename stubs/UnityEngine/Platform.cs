// Stand-in for the Unity engine (UnityEngine): time, input, screen, application and device services.
// Time is simulated (a frame is 1/30 s); the pointer is the host's; the device is a 1080x1920
// portrait Android phone.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameTime = 1f / 30f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup => (float)s_Realtime;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static double s_Realtime;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			unscaledTime += FrameTime;
			s_Realtime += FrameTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			s_Realtime = 0.0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	// One pointer (mouse button 0 / finger 0), fed by the host. Input's y runs from the bottom.
	public static class Input
	{
		internal static Vector2 s_Pos;
		internal static bool s_Held, s_DownThisFrame;

		public static Vector3 mousePosition => new Vector3(s_Pos.x, Screen.height - s_Pos.y, 0f);
		public static bool GetMouseButton(int button) => button == 0 && s_Held;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_DownThisFrame;

		internal static void EndFrame() => s_DownThisFrame = false;

		internal static void Reset()
		{
			s_Pos = Vector2.zero;
			s_Held = s_DownThisFrame = false;
		}
	}

	public enum ScreenOrientation { Portrait = 1 }

	public struct Resolution
	{
		public int width { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static Resolution currentResolution => new Resolution { width = 1080 };

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}

		internal static void Reset()
		{
			SetResolution(1080, 1920, true);
			orientation = ScreenOrientation.Portrait;
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string s_DataPath;
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		internal static bool s_QuitRequested;

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		// Kept as set; the host runs its frames at its own fixed rate.
		public static int targetFrameRate { get; set; } = -1;
		// The stand-in build's version (the bundle version the player settings would give).
		public static string version => "1.0.0";
		// The stand-in build's package name.
		public static string identifier => "com.studio.example";
		// The servers are in-process stand-ins, so they are always reachable.
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null) SetDataPath(null);
				return s_DataPath;
			}
		}

		internal static void SetDataPath(string dir)
		{
			dir = dir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(dir))
				dir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Path.GetTempPath(), ".mining-clicker");
			Directory.CreateDirectory(dir);
			s_DataPath = Path.GetFullPath(dir);
		}

		public static void OpenURL(string url)
		{
			s_OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			s_QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		// There is no browser page to run the script in; it is only logged.
		public static void ExternalEval(string script) => Debug.Log("ExternalEval: " + script);
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Headless host";
		// One id per machine and user, as a device keeps its id across runs.
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
		public static string operatingSystem => "Android OS (stand-in on " + Environment.OSVersion + ")";
	}

	public static class Debug
	{
		internal static readonly List<string> s_Errors = new List<string>();

		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message)
		{
			s_Errors.Add(message?.ToString());
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception exception)
		{
			s_Errors.Add(exception.ToString());
			Console.Error.WriteLine("Exception: " + exception);
		}
		// Pauses the editor; a player has no editor to pause.
		public static void Break() { }
	}

	public static class Handheld
	{
		// There is no motor to run.
		public static void Vibrate() { }
		// There is no native spinner to show.
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	// There is no Java VM here: a Java class's static "setX(v)" keeps v and "getX()" gives it back,
	// which is all the clipboard plugin's class does.
	public class AndroidJavaClass
	{
		static readonly Dictionary<string, object> s_Statics = new Dictionary<string, object>();
		readonly string m_ClassName;

		public AndroidJavaClass(string className) { m_ClassName = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			if (methodName.StartsWith("set") && args.Length == 1) s_Statics[m_ClassName + "." + methodName.Substring(3)] = args[0];
			else throw new InvalidOperationException($"{m_ClassName}.{methodName} is not available in the stand-in.");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName.StartsWith("get") && args.Length == 0)
				return s_Statics.TryGetValue(m_ClassName + "." + methodName.Substring(3), out object v) ? (T)v : default;
			throw new InvalidOperationException($"{m_ClassName}.{methodName} is not available in the stand-in.");
		}

		internal static void Reset() => s_Statics.Clear();
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }

	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}
