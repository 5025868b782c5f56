// Stand-in for the Unity engine's runtime services (Time, Input, Screen, Application, PlayerPrefs, Debug,
// Gizmos, SceneManager): plain state that the host sets and advances on simulated time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		internal static void Reset () { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void Advance (float dt)
		{
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Input as the host feeds it: a key or button goes down for one frame, is held, then released.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition;

		internal static void Reset ()
		{
			held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); mousePosition = Vector3.zero;
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
		}
		internal static void EndFrame ()
		{
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}

		// The host's side.
		public static void PressKey (KeyCode k) { held.Add(k); down.Add(k); }
		public static void ReleaseKey (KeyCode k) { if (held.Remove(k)) up.Add(k); }
		public static void PressMouse (int button, Vector2 at) { mousePosition = at; mouseHeld[button] = true; mouseDown[button] = true; }
		public static void MoveMouse (Vector2 to) { mousePosition = to; }
		public static void ReleaseMouse (int button) { if (mouseHeld[button]) { mouseHeld[button] = false; mouseUp[button] = true; } }
		public static void SetTouches (params Touch[] touches) { touchList = new List<Touch>(touches); }

		public static bool GetKey (KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown (KeyCode k) { return down.Contains(k); }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown.Any(b => b); } }
		public static bool GetMouseButton (int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown (int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp (int b) { return mouseUp[b]; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch (int i) { return touchList[i]; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static bool fullScreen = true;
		public static Resolution[] resolutions = new Resolution[0];
		internal static void Reset () { width = 1080; height = 1920; fullScreen = true; resolutions = new Resolution[0]; }
		/// <summary>
		/// Width and height change at once in this stub; Unity applies SetResolution only when the
		/// current frame has finished.
		/// </summary>
		public static void SetResolution (int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WSAPlayerX86 = 18 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>Set once Quit has been called; the host ends there.</summary>
		public static bool quitRequested;
		public static readonly List<string> openedURLs = new List<string>();
		internal static void Reset () { targetFrameRate = -1; platform = RuntimePlatform.LinuxPlayer; systemLanguage = SystemLanguage.English; quitRequested = false; openedURLs.Clear(); }
		/// <summary>
		/// The URL is only recorded and printed here; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL (string url) { openedURLs.Add(url); Console.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Here this only sets quitRequested and prints; Unity ends the player, and ignores the
		/// call in the editor.
		/// </summary>
		public static void Quit () { quitRequested = true; Console.WriteLine("Application.Quit"); }
		public static void LoadLevel (string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	/// <summary>PlayerPrefs kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static int GetInt (string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static void DeleteKey (string key) { values.Remove(key); }
		public static void DeleteAll () { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 a, Vector3 b) { }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// All three drawing calls do nothing here; Unity draws the gizmos in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 a, Vector3 b) { }
		public static void DrawSphere (Vector3 c, float r) { }
		public static void DrawWireSphere (Vector3 c, float r) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		/// <summary>Loads the scene at the end of the frame: the objects not kept are destroyed, the builder makes the new ones.</summary>
		public static void LoadScene (string name) { Engine.pendingScene = name; }
		public static Scene GetActiveScene () { return new Scene { name = Engine.activeScene, buildIndex = Engine.activeSceneIndex }; }
	}
}

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>Escapes a string for a URL, spaces as '+', as the engine does.</summary>
		public static string EscapeURL (string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
