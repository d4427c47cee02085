// Stand-in for the Unity engine's static services: Time, Input, Application, QualitySettings, PlayerPrefs, Resources, Camera,
// the Android bridge (AndroidJavaClass/AndroidJavaObject) and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, unscaledDeltaTime, unscaledTime, realtimeSinceStartup, timeSinceLevelLoad, fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount => Engine.frameCount;
		internal static float fixedAccumulator;
		internal static bool inFixed;
		internal static void BeginFrame(float dt)
		{
			unscaledDeltaTime = dt; unscaledTime += dt; realtimeSinceStartup += dt;
			deltaTime = dt * timeScale; time += deltaTime; timeSinceLevelLoad += deltaTime;
		}
		internal static void ResetClock() { deltaTime = time = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = timeSinceLevelLoad = fixedTime = fixedAccumulator = 0f; timeScale = 1f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>Input as the host sets it: keys held for one frame, one pointer (mouse button 0 and one touch).</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool pointer, prevPointer;
		public static Vector3 mousePosition;
		public static bool touchEnabled = true;

		public static void HostPressKey(KeyCode key) => keys.Add(key);
		public static void HostPointer(bool down, Vector3 screenPosition) { pointer = down; mousePosition = screenPosition; }
		public static bool HostPointerDown => pointer;
		internal static void EndFrame() { keys.Clear(); prevPointer = pointer; }
		internal static void ResetAll() { keys.Clear(); pointer = prevPointer = false; mousePosition = Vector3.zero; }

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Always false in this stub, unlike Unity, where it is true in the frame a key is
		/// released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetMouseButton(int button) => button == 0 && pointer;
		public static bool GetMouseButtonDown(int button) => button == 0 && pointer && !prevPointer;
		public static bool GetMouseButtonUp(int button) => button == 0 && !pointer && prevPointer;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static Touch[] touches
		{
			get
			{
				if (!touchEnabled || (!pointer && !prevPointer)) return new Touch[0];
				var phase = pointer ? (prevPointer ? TouchPhase.Stationary : TouchPhase.Began) : TouchPhase.Ended;
				return new[] { new Touch { fingerId = 0, position = mousePosition, phase = phase, tapCount = 1 } };
			}
		}
	}

	public enum RuntimePlatform { Android = 11, WindowsPlayer = 2, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// Fixed values whatever the host runs on, unlike Unity, which reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static int targetFrameRate = -1;
		public static string version = "1.0";
		public static readonly List<string> openedUrls = new List<string>();
		public static string persistentDataPath
		{
			get
			{
				// The folder comes from the PERSISTENT_DATA_PATH environment variable, or else a
				// "save" folder under the working directory, and reading the property creates it,
				// unlike Unity's fixed path for each platform.
				var env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				var p = Path.GetFullPath(string.IsNullOrEmpty(env) ? "save" : env);
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Only prints and sets the engine flag; the program does not exit here as Unity's player
		/// would.
		/// </summary>
		public static void Quit() { Console.WriteLine("Application.Quit"); Engine.quitRequested = true; }
		public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
	}

	/// <summary>Quality levels: nothing is drawn, so setting one only prints it.</summary>
	public static class QualitySettings
	{
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { Console.WriteLine("QualitySettings.SetQualityLevel(" + index + ")"); }
	}

	/// <summary>PlayerPrefs kept in a file beside the saves (PlayerPrefs.txt in persistentDataPath).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(loadedFrom))
						foreach (var line in File.ReadAllLines(loadedFrom))
						{
							int i = line.IndexOf('\t');
							if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
						}
				}
				return values;
			}
		}
		/// <summary>
		/// Every set or delete writes the whole file at once, unlike Unity, which writes to disk on
		/// Save or on quit.
		/// </summary>
		static void Write(string k, string v) { Values[k] = v; Save(); }
		public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Write(key, value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Write(key, value);
		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out var r) ? r : def;
		public static float GetFloat(string key, float def = 0f) => Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out var r) ? r : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.LoadResource(path, null);
		public static Object Load(string path, Type systemTypeInstance) => Engine.LoadResource(path, systemTypeInstance);
		public static T Load<T>(string path) where T : Object => (T)Engine.LoadResource(path, typeof(T));
	}

	/// <summary>A camera that looks straight down on the XZ plane: a screen point maps to a world point under it.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 20f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Color backgroundColor;
		public float depth;
		public static Camera main => Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		float UnitsPerPixel => 2f * (orthographic ? orthographicSize : Mathf.Abs(transform.position.y) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad)) / Screen.height;
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.z - c.z) / UnitsPerPixel + Screen.height / 2f, c.y - p.y);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) * UnitsPerPixel, c.y - s.z, c.z + (s.y - Screen.height / 2f) * UnitsPerPixel);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			var w = ScreenToWorldPoint(new Vector3(s.x, s.y, 0f));
			return new Ray(w, Vector3.down);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
	}

	/// <summary>The Android bridge: the storage path call returns persistentDataPath, other calls print what they ask.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		static T Answer<T>(string what, string method, object[] args)
		{
			if (typeof(T) == typeof(string) && method.EndsWith("Path")) return (T)(object)Application.persistentDataPath;
			Console.WriteLine("Android: " + what + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")");
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what + "." + method);
			return default(T);
		}
		/// <summary>A static object field is an object of that name; a string constant reads as its own name (ACTION_SEND).</summary>
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName)
			: typeof(T) == typeof(string) ? (T)(object)fieldName : default(T);
		public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(className, methodName, args);
		public void CallStatic(string methodName, params object[] args) => Answer<object>(className, methodName, args);
		public T Call<T>(string methodName, params object[] args) => Answer<T>(className, methodName, args);
		public void Call(string methodName, params object[] args) => Answer<object>(className, methodName, args);
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
		public bool isLoaded => true;
	}
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex < Engine.sceneNames.Count ? Engine.sceneNames[sceneBuildIndex] : sceneBuildIndex.ToString());
		public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation(); Engine.LoadScene(sceneName, op); return op; }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { var op = new AsyncOperation(); LoadScene(sceneBuildIndex); return op; }
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene, buildIndex = Engine.sceneNames.IndexOf(Engine.activeScene) };
		public static int sceneCountInBuildSettings => Engine.sceneNames.Count;
	}
}
