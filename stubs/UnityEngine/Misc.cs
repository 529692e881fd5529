// Stand-in for the rest of the engine (Unity) the scripts call: input, application, screen, cameras,
// renderers, text, particles, PlayerPrefs on disk, Resources, WWW and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class MultilineAttribute : Attribute { public MultilineAttribute(int lines) { } }

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer, WP8Player }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum KeyCode { None, Space, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static DeviceOrientation deviceOrientation { get; internal set; }

		static string Name(KeyCode key) { return key.ToString().ToLower(); }
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }

		internal static void Press(string name) { if(held.Add(name)) down.Add(name); }
		internal static void Release(string name) { if(held.Remove(name)) up.Add(name); }
		internal static void EndFrame() { down.Clear(); up.Clear(); touches = new Touch[0]; }
		internal static void Reset() { held.Clear(); EndFrame(); deviceOrientation = DeviceOrientation.Unknown; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Fixed at false, where Unity reports true when the game runs inside its editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		static string persistent;
		public static string persistentDataPath
		{
			get { return persistent; }
			internal set { persistent = value; Directory.CreateDirectory(value); }
		}
		public static string loadedLevelName { get; internal set; }
		// What OpenURL and ExternalEval were given, in order.
		public static readonly List<string> OpenedURLs = new List<string>();
		public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("OpenURL: " + url); }
		public static void ExternalEval(string script) { OpenedURLs.Add(script); Console.WriteLine("ExternalEval: " + script); }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static ScreenOrientation orientation;
		/// <summary>
		/// The fullscreen argument is ignored here, where Unity switches fullscreen mode with it.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 4f / 3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The active camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach(var go in Engine.SceneObjects())
					if(go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		// An orthographic camera: the ray starts at the screen point in the camera's plane and looks along z.
		public Ray ScreenPointToRay(Vector3 p)
		{
			// The camera's rotation and its viewport rect play no part here, so the ray always
			// runs along world z, unlike Unity's projection.
			Vector3 pos = transform.position;
			float x = (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
			float y = (p.y / Screen.height - 0.5f) * 2 * orthographicSize;
			return new Ray(new Vector3(pos.x + x, pos.y + y, pos.z), Vector3.forward);
		}
	}

	public class AudioSource : Behaviour { public float volume = 1; }
	public class TextMesh : Component { public string text = string.Empty; }
	public class Texture : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		bool ownMaterial;
		// The first use makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if(!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
		}
	}
	public class MeshRenderer : Renderer { }

	// With the engine's defaults: looping, five seconds long, playing once its object is on.
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5;
		public bool playOnAwake = true;
		public Color startColor = Color.white;
		public float emissionRate = 10;
		public bool enableEmission = true;
		public float time;
		bool playing, paused;

		public bool isPlaying { get { return playing && !paused; } }
		public void Play() { if(!playing) time = 0; playing = true; paused = false; }
		/// <summary>
		/// Child particle systems are not played here, where Unity starts them with this one.
		/// </summary>
		public void Play(bool withChildren) { Play(); }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void Clear() { }
		/// <summary>
		/// This gives false once the system stops, where Unity's IsAlive stays true while particles
		/// remain.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
		internal void Advance(float dt)
		{
			if(!isPlaying) return;
			time += dt;
			if(time < duration) return;
			if(loop) time -= duration; else { time = duration; playing = false; }
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Debug
	{
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}

	// Kept in PlayerPrefs.txt under persistentDataPath, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if(values != null) return values;
				values = new Dictionary<string, string>();
				if(File.Exists(FilePath))
					foreach(var line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('=');
						if(i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
					}
				return values;
			}
		}
		internal static void Reset() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : 0; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		/// <summary>
		/// Line breaks become spaces here so that each value fits on one line of the file, where
		/// Unity keeps them.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value.Replace("\n", " "); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach(var pair in Values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	// Prefabs the host registers by name, and the text files in the game's Resources folder.
	public static class Resources
	{
		public static Object Load(string path)
		{
			if(Engine.resources.TryGetValue(path, out var asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET; the text is empty when the address can't be reached.
	public class WWW
	{
		readonly Task<string> request;
		public WWW(string url)
		{
			var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			request = client.GetStringAsync(url);
		}
		public bool isDone { get { return request.IsCompleted; } }
		public string text
		{
			get
			{
				try { return request.GetAwaiter().GetResult(); }
				catch(Exception) { return string.Empty; }
			}
		}
	}
}
