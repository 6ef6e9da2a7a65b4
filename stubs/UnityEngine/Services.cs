// Stand-in for the Unity engine: time, input, saved preferences, the application, logging and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class Time
	{
		static float s_Delta;
		internal static bool s_InFixed;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta * timeScale; } }
		public static float unscaledDeltaTime { get { return s_Delta; } }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This is the simulated unscaled time built from the deltas passed to BeginFrame. It
		/// advances only when the host steps a frame, unlike Unity, which reports wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float delta)
		{
			s_Delta = delta;
			// Unity caps the frame delta at Time.maximumDeltaTime, but here any delta the host
			// passes is added in full.
			time += delta * timeScale;
			unscaledTime += delta;
			frameCount++;
		}
		internal static void Reset() { s_Delta = 0; time = 0; unscaledTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static partial class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		internal static string s_File;

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }

		// One line a key: key, type letter and value, tab separated, with tabs, newlines and backslashes escaped.
		public static void Save()
		{
			// Without a file set by the host, Save writes nothing and values live only in memory.
			// Unity writes to the platform's preference store and also saves on quit.
			if (s_File == null) return;
			File.WriteAllLines(s_File, s_Values.Select(kv => Escape(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Load(string file)
		{
			s_Values.Clear();
			s_File = file;
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string v = Unescape(p[2]);
				s_Values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}

	public static partial class Input
	{
		internal static readonly HashSet<string> s_Held = new HashSet<string>(), s_Before = new HashSet<string>();
		internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; internal set; }

		static bool Down(string id) { return s_Held.Contains(id) && !s_Before.Contains(id); }
		static bool Up(string id) { return !s_Held.Contains(id) && s_Before.Contains(id); }
		public static bool GetKey(KeyCode key) { return s_Held.Contains("k" + key); }
		public static bool GetKeyDown(KeyCode key) { return Down("k" + key); }
		public static bool GetKeyUp(KeyCode key) { return Up("k" + key); }
		/// <summary>
		/// Unknown button or axis names give false or 0 here, while Unity throws an
		/// ArgumentException for a name that is not set up in its input manager. GetAxis returns
		/// the host's value exactly as set.
		/// </summary>
		public static bool GetButton(string name) { return s_Held.Contains("b" + name); }
		public static bool GetButtonDown(string name) { return Down("b" + name); }
		public static bool GetButtonUp(string name) { return Up("b" + name); }
		public static bool GetMouseButton(int button) { return s_Held.Contains("m" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("m" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("m" + button); }
		public static float GetAxis(string name) { return s_Axes.TryGetValue(name, out float v) ? v : 0; }

		internal static void EndFrame()
		{
			s_Before.Clear();
			s_Before.UnionWith(s_Held);
		}
		internal static void Reset() { s_Held.Clear(); s_Before.Clear(); s_Axes.Clear(); mousePosition = Vector3.zero; }
	}

	public static partial class Screen
	{
		/// <summary>
		/// These are fixed public fields the host may overwrite. In Unity they are read-only
		/// properties that report the real screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static string s_LoadedLevelName = "";
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		internal static bool s_QuitRequested;

		public static string version { get; internal set; } = "1.0";
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return EngineStandIn.SceneNames.IndexOf(s_LoadedLevelName); } }
		public static void LoadLevel(string name) { World.s_PendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(EngineStandIn.SceneNames[index]); }
		/// <summary>
		/// The URL is only recorded for the host to read and nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { s_OpenedUrls.Add(url); }
		/// <summary>
		/// Only a flag is set and frames keep running when stepped, whereas a Unity player exits.
		/// </summary>
		public static void Quit() { s_QuitRequested = true; }

		internal static void Log(string message, string stackTrace, LogType type)
		{
			Console.WriteLine(type + ": " + message);
			logMessageReceived?.Invoke(message, stackTrace, type);
		}
		internal static void Reset() { s_LoadedLevelName = ""; s_OpenedUrls.Clear(); s_QuitRequested = false; logMessageReceived = null; }
	}

	public static partial class Debug
	{
		/// <summary>
		/// The stack trace passed on is always empty and the context argument is ignored. Unity
		/// supplies a stack trace to logMessageReceived.
		/// </summary>
		public static void Log(object message) { Application.Log(Convert.ToString(message, CultureInfo.InvariantCulture), "", LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Application.Log(Convert.ToString(message, CultureInfo.InvariantCulture), "", LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Application.Log(Convert.ToString(message, CultureInfo.InvariantCulture), "", LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception); }
		/// <summary>
		/// Every Debug drawing method here has an empty body and draws nothing. Unity draws these
		/// lines in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	// Editor drawing: nothing is drawn here; lines are kept for the host to read.
	public static partial class Gizmos
	{
		internal static readonly List<(Vector3 from, Vector3 to)> s_Lines = new List<(Vector3, Vector3)>();
		public static Color color { get; set; } = Color.white;
		/// <summary>
		/// The current color is not stored with the line, and DrawCube and DrawSphere leave no
		/// record at all.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { s_Lines.Add((from, to)); }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	// The host's side of the stand-in (not Unity's API): what a Unity player and its scene files would do.
	public static class EngineStandIn
	{
		// Builds the named scene's objects, as Unity would read them from the scene file.
		public static Action<string> SceneBuilder;
		// Scene names in build order, for Application.loadedLevel.
		public static readonly List<string> SceneNames = new List<string>();
		// Raised each frame before the Update messages, for input sources.
		public static event Action BeforeUpdate;
		internal static Action BeforeUpdateHandlers { get { return BeforeUpdate; } }

		public static void Reset()
		{
			World.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			PlayerPrefs.Load(null);
			SceneBuilder = null;
			SceneNames.Clear();
			Gizmos.s_Lines.Clear();
			Application.version = "1.0";
		}

		// Builds a scene as if Unity loaded it: Awake and OnEnable run once every object exists.
		public static void Build(Action build) { World.Build(build); }
		// Objects created inside are assets (prefabs): not in the scene, no life cycle, cloned by Instantiate.
		public static T Asset<T>(Func<T> make)
		{
			bool was = World.s_MakingAssets;
			World.s_MakingAssets = true;
			try { return make(); } finally { World.s_MakingAssets = was; }
		}
		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			Step(0);
		}

		public static void Step(float delta = 1f / 60) { World.Step(delta); }
		public static void Run(float seconds, float delta = 1f / 60)
		{
			for (float t = 0; t < seconds - 1e-5f; t += delta) Step(delta);
		}
		public static bool Loading { get { return World.s_PendingLevel != null; } }

		public static void SetKey(KeyCode key, bool held) { Hold("k" + key, held); }
		public static void SetButton(string name, bool held) { Hold("b" + name, held); }
		public static void SetMouseButton(int button, bool held) { Hold("m" + button, held); }
		public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
		static void Hold(string id, bool held) { if (held) Input.s_Held.Add(id); else Input.s_Held.Remove(id); }
		// Presses the key for one frame and releases it the next.
		public static void TapKey(KeyCode key) { SetKey(key, true); Step(); SetKey(key, false); Step(); }

		public static void SetPlayerPrefsFile(string path) { PlayerPrefs.Load(path); }
		public static void SetVersion(string version) { Application.version = version; }
		public static IList<string> OpenedUrls { get { return Application.s_OpenedUrls; } }
		public static bool QuitRequested { get { return Application.s_QuitRequested; } }
		public static IList<(Vector3 from, Vector3 to)> GizmoLines { get { return Gizmos.s_Lines; } }
	}
}
