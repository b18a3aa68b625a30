// Stand-in for the rest of the engine that the game calls: Time (a fixed step a frame), Debug, Random (seeded),
// Input (fed by the host's commands), PlayerPrefs (a JSON file), Application, Resources, and components that hold
// state only (audio, animation, particles, renderers, camera, colliders, textures): nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>The stand-ins' settings: environment variables with a default.</summary>
	public static class Settings
	{
		public static string Get(string name, string defaultValue)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? defaultValue : v;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Both read the game clock, so real time here stands still between frames and never
		/// differs from Time.time, and timeSinceLevelLoad is not reset by a level load as it is in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return time; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		/// <summary>
		/// time grows by the unscaled step while deltaTime is scaled, so timeScale slows neither
		/// Time.time nor WaitForSeconds, unlike Unity, where both are scaled.
		/// </summary>
		internal static void Advance() { frameCount++; deltaTime = Engine.FrameTime * timeScale; time += Engine.FrameTime; }
		internal static void Reset() { frameCount = 0; deltaTime = 0; time = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Random
	{
		static System.Random random;
		internal static void Reset() { random = new System.Random(int.Parse(Settings.Get("GAME_SEED", "0"))); }
		static System.Random R { get { if (random == null) Reset(); return random; } }
		public static int Range(int min, int max) { return max <= min ? min : R.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)R.NextDouble() * (max - min); }
		public static float value { get { return (float)R.NextDouble(); } }
	}

	public enum KeyCode { None, Escape, Return, Space, Backspace, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		static Touch? touch;
		static bool mouseUp, mouseUpNext;
		/// <summary>The host's `key`: true for the next frame.</summary>
		public static void PressKey(KeyCode k) { next.Add(k); }
		/// <summary>The host's `touch X Y`: a finger held until released.</summary>
		public static void SetTouch(float x, float y) { touch = new Touch { position = last = new Vector2(x, y), phase = touch == null ? TouchPhase.Began : TouchPhase.Moved }; }
		public static void Release() { if (touch != null) mouseUpNext = true; touch = null; }
		internal static void BeginFrame() { down.Clear(); down.UnionWith(next); next.Clear(); mouseUp = mouseUpNext; mouseUpNext = false; SendTouchEvents(); }
		static Vector2 last;
		/// <summary>The phone's touch system: the object whose collider is under the finger (the nearest, of equals the last made) gets TouchEventDown
		/// at the press, TouchEventMove or TouchEventStationary each frame while held, TouchEventUp at the release.
		/// The camera sees screen points as world points (Camera.ScreenToWorldPoint).</summary>
		static void SendTouchEvents()
		{
			if (touch == null && !mouseUp) return;
			Vector3 p = last;
			BoxCollider hit = Object.FindObjectsOfType<BoxCollider>().Reverse().Where(c => c.enabled).Where(c =>
			{
				Vector3 s = Vector3.Scale(c.transform.lossyScale, c.size) / 2f, o = c.transform.position + Vector3.Scale(c.transform.lossyScale, c.center);
				return Mathf.Abs(p.x - o.x) <= Mathf.Abs(s.x) && Mathf.Abs(p.y - o.y) <= Mathf.Abs(s.y);
			}).OrderBy(c => c.transform.position.z).FirstOrDefault();
			if (hit == null) return;
			TouchPhase phase = touch == null ? TouchPhase.Ended : touch.Value.phase;
			hit.SendMessage(phase == TouchPhase.Began ? "TouchEventDown" : phase == TouchPhase.Moved ? "TouchEventMove" : phase == TouchPhase.Ended ? "TouchEventUp" : "TouchEventStationary", SendMessageOptions.DontRequireReceiver);
		}
		internal static void EndFrame() { if (touch != null) touch = new Touch { position = touch.Value.position, phase = TouchPhase.Stationary }; }
		internal static void Reset() { down.Clear(); next.Clear(); touch = null; mouseUp = mouseUpNext = false; }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static int touchCount { get { return touch == null ? 0 : 1; } }
		/// <summary>
		/// The index is ignored: any index gives the one touch, and with no touch the Nullable's
		/// Value throws InvalidOperationException.
		/// </summary>
		public static Touch GetTouch(int i) { return touch.Value; }
		public static bool GetMouseButton(int b) { return touch != null; }
		public static bool GetMouseButtonDown(int b) { return touch != null && touch.Value.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int b) { return mouseUp; }
		public static Vector3 mousePosition { get { return touch == null ? Vector3.zero : (Vector3)touch.Value.position; } }
	}

	/// <summary>Kept as JSON in Application.persistentDataPath/PlayerPrefs.json, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Reload() { prefs = null; }
		static Dictionary<string, JsonElement> P
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return prefs;
			}
		}
		static void Set(string key, object v) { P[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(P)); }
		public static bool HasKey(string key) { return P.ContainsKey(key); }
		public static void DeleteKey(string key) { P.Remove(key); Save(); }
		public static void DeleteAll() { P.Clear(); Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { return P.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : d; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float d) { return P.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : d; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string d) { return P.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d; }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v); }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static string persistentDataPath { get { return Path.GetFullPath(Settings.Get("GAME_DATA_DIR", "./userdata")); } }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always Android, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate = 30;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>Nothing is drawn: the screenshot is a blank 1x1 PNG.</summary>
		public static void CaptureScreenshot(string file)
		{
			// as on the phone, a relative name is under the app's folder <external storage>/Android/data/<package>/files,
			// where the external storage is the data folder (Cross.Android.UserData.ExternalStorageDirectory)
			string to = Path.GetFullPath(Path.Combine(persistentDataPath, "Android/data/app/files", file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.WriteAllBytes(to, Texture2D.BlankPng);
			Debug.Log("CaptureScreenshot " + file);
		}
	}

	/// <summary>Reads src/Resources (copied beside the program): a TextAsset from NAME.json or NAME.txt.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }
		public static Object Load(string path, Type type)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = new[] { ".json", ".txt", ".tsv", ".csv", "" }.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
			// Only a TextAsset loads, so any other type asked for gives null even when the file
			// exists, unlike Unity's loader.
			if (file == null || !typeof(TextAsset).IsAssignableFrom(type)) return null;
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.AllObjects(type, true); }
	}

	public class TextAsset : Object { public string text = ""; }
	public class ScriptableObject : Object { }
	/// <summary>An animator controller: one state, its clip lasting length seconds.</summary>
	public class RuntimeAnimatorController : Object { public float length = 1f; }
	public class Material : Object { public Texture2D mainTexture; }
	public class Texture : Object { public int width, height; }
	public enum TextureFormat { RGB24, ARGB32, RGBA32 }
	public class Texture2D : Texture
	{
		internal static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII=");
		byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// The bytes are kept but not decoded, so width and height stay as constructed, where Unity
		/// resizes the texture to the image.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null; }
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void ReadPixels(Rect source, int x, int y) { }
		/// <summary>
		/// Gives back the bytes last loaded as they are, or the blank PNG, with no encoding of
		/// pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return data ?? BlankPng; }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Pause or Stop, where in Unity it turns false when a clip that
		/// doesn't loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored and isPlaying is true at once.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; }
		/// <summary>
		/// Plays nothing and leaves isPlaying as it was.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}
	public struct AnimatorStateInfo { public float normalizedTime; }
	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		float start;
		/// <summary>A controller given plays its state from the start.</summary>
		public RuntimeAnimatorController runtimeAnimatorController { get { return controller; } set { controller = value; start = Time.time; } }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { normalizedTime = controller == null ? 0f : (Time.time - start) / controller.length };
		}
	}
	public class Animation : Behaviour { public bool Play() { return true; } }
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}
	public class Renderer : Component { public Material material = new Material(); public bool enabled = true; }
	public class MeshRenderer : Renderer { }
	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
	}
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; public Vector3 center; }

	/// <summary>The phone's Java bridge: does nothing and returns defaults (a Java object is one that does nothing).</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return Answer<T>(); }
		public void Call(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>(); }
		public void CallStatic(string method, params object[] args) { }
		public T GetStatic<T>(string field) { return Answer<T>(); }
		static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
