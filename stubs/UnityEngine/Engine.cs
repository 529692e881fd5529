// Stand-in for the engine's (Unity's) runtime: it keeps the scene, sends the scripts their messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, coroutines), copies prefabs and runs frames.
// Engine itself is the small host API that is not the engine's: load a scene, step a frame, set input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> scene = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool Loading;
		static bool buildingAssets;

		// Exceptions the scripts threw; the engine logs them and goes on, as Unity does.
		public static readonly List<Exception> Errors = new List<Exception>();

		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public int frame; public Coroutine handle; }
		static int frameCount;

		// Clears the whole engine, with its data folder for PlayerPrefs and saves.
		public static void Reset(string persistentDataPath)
		{
			scene = new List<GameObject>();
			mouseUp = null;
			destroyQueue.Clear(); routines.Clear(); sceneBuilders.Clear(); resources.Clear(); Errors.Clear();
			Physics.Reset(); Input.Reset();
			Application.persistentDataPath = persistentDataPath;
			Application.loadedLevelName = string.Empty;
			Application.OpenedURLs.Clear();
			Application.platform = RuntimePlatform.LinuxPlayer;
			PlayerPrefs.Reset();
			Random.source = new System.Random(1);
			Time.time = 0;
			GooglePlayGames.PlayGamesPlatform.ResetService();
			Countly.Instance.Events.Clear();
			KongregateAPI.Instance = null;
		}

		// Objects made inside build are prefabs and assets: not in the scene, and sent no messages.
		public static void BuildAsset(Action build)
		{
			bool was = buildingAssets;
			buildingAssets = true;
			try { build(); } finally { buildingAssets = was; }
		}
		internal static void Register(GameObject go)
		{
			if(buildingAssets) go.isAsset = true;
			else scene.Add(go);
		}
		public static void RegisterResource(string name, Object asset) { resources[name] = asset; }
		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

		public static void LoadScene(string name)
		{
			foreach(var go in scene.ToArray()) if(!go.keepOnLoad && go.transform.parent == null) Destroy(go);
			FlushDestroyed();
			Application.loadedLevelName = name;
			int first = scene.Count;
			Loading = true;
			try { sceneBuilders[name](); } finally { Loading = false; }
			foreach(var go in scene.GetRange(first, scene.Count - first).ToArray())
				if(go.transform.parent == null && go.activeInHierarchy) Activate(go);
		}

		// What a player does, passed on by the host.
		public static void PressKey(string name) { Input.Press(name); }
		public static void ReleaseKey(string name) { Input.Release(name); }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
		// The press ends its own frame; the release comes at the start of the next, as a real click spans frames.
		public static void Click(GameObject go) { Send(go, "OnMouseDown", null, false); FlushDestroyed(); mouseUp = go; }
		static GameObject mouseUp;
		public static IEnumerable<T> Active<T>()
		{
			foreach(var go in SceneObjects())
				if(go.activeInHierarchy && go.GetComponent<T>() is T c) yield return c;
		}
		public static void LeaveApp() { foreach(var go in SceneObjects().ToArray()) Send(go, "OnApplicationPause", true, true); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for(int i = 0; i < scene.Count; i++) if(!scene[i].destroyed) yield return scene[i];
		}

		internal static void KeepOnLoad(Object obj)
		{
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			go.keepOnLoad = true;
		}

		// One frame: physics, Start, Update, coroutines, LateUpdate, then the objects destroyed in it go.
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frameCount++;
			if(mouseUp != null) { var up = mouseUp; mouseUp = null; Send(up, "OnMouseUp", null, false); }
			// Start comes before a new script's first physics message and first Update.
			StartNew();
			Physics.Step(deltaTime);
			StartNew();
			foreach(var mb in Behaviours()) if(mb.started && Alive(mb)) Call(mb, "Update");
			RunRoutines();
			foreach(var mb in Behaviours()) if(mb.started && Alive(mb)) Call(mb, "LateUpdate");
			foreach(var go in SceneObjects())
				if(go.activeInHierarchy)
					foreach(var c in go.components) if(c is ParticleSystem ps) ps.Advance(deltaTime);
			Input.EndFrame();
			FlushDestroyed();
		}

		static void StartNew()
		{
			foreach(var mb in Behaviours())
				if(!mb.started && Alive(mb)) { mb.started = true; Call(mb, "Start"); }
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach(var go in SceneObjects())
				if(go.activeInHierarchy)
					foreach(var c in go.components) if(c is MonoBehaviour mb) list.Add(mb);
			return list;
		}
		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy; }

		// The engine's messages to a script run here: an exception is logged and the frame goes on.
		internal static void Call(Component target, string name, object arg = null, bool withArg = false)
		{
			// A message's argument may be left out by the receiver, as the engine allows.
			var m = FindMethod(target.GetType(), name, withArg ? 1 : 0) ?? FindMethod(target.GetType(), name, withArg ? 0 : 1);
			if(m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch(TargetInvocationException e) { Errors.Add(e.InnerException); Debug.LogException(e.InnerException); }
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if(methods.TryGetValue((type, name, parameters), out var found)) return found;
			for(var t = type; t != null && found == null; t = t.BaseType)
				foreach(var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			return methods[(type, name, parameters)] = found;
		}

		internal static void Send(GameObject go, string name, object arg, bool withArg)
		{
			if(go.destroyed || !go.activeInHierarchy) return;
			foreach(var c in go.components.ToArray()) if(c is MonoBehaviour && !c.destroyed) Call(c, name, arg, withArg);
		}

		// Awake (once), then OnEnable, for every script that the object's activation turns on.
		internal static void Wake(Component c)
		{
			if(c is MonoBehaviour mb)
			{
				if(!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if(mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
			}
			else if(c is ParticleSystem ps && ps.playOnAwake) ps.Play();
		}

		internal static void Activate(GameObject go)
		{
			foreach(var c in go.components.ToArray())
			{
				if(!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach(var child in go.transform.children.ToArray())
				if(child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach(var c in go.components.ToArray())
				if(c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
			StopCoroutines(go);
			foreach(var child in go.transform.children.ToArray())
				if(child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void Destroy(Object obj)
		{
			if(obj is object && !obj.destroyed && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void FlushDestroyed()
		{
			while(destroyQueue.Count > 0)
			{
				var obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if(obj.destroyed) continue;
				if(obj is GameObject go)
				{
					if(go.InScene && go.activeInHierarchy) Deactivate(go);
					if(go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
					go.transform.parentField = null;
					MarkDestroyed(go);
				}
				else if(obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else obj.destroyed = true;
			}
			scene.RemoveAll(g => g.destroyed);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach(var c in go.components) c.destroyed = true;
			StopCoroutines(go);
			foreach(var child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			if(Advance(r)) routines.Add(r);
			return r.handle;
		}
		static void StopCoroutines(GameObject go) { routines.RemoveAll(r => r.owner.go == go); }

		// Runs the routine to its next yield; false when it has ended.
		static bool Advance(Routine r)
		{
			try
			{
				if(!r.body.MoveNext()) { r.handle.done = true; return false; }
			}
			catch(Exception e) { Errors.Add(e); Debug.LogException(e); r.handle.done = true; return false; }
			r.wait = r.body.Current;
			r.frame = frameCount;
			if(r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
			return true;
		}

		static void RunRoutines()
		{
			foreach(var r in routines.ToArray())
			{
				if(!routines.Contains(r)) continue;
				if(r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				// A routine goes on no sooner than the frame after it yielded.
				bool ready = r.frame == frameCount ? false
					: r.wait is WaitForSeconds ? Time.time >= r.until - 1e-4f
					: r.wait is WWW www ? www.isDone
					: r.wait is Coroutine c ? c.done : true;
				if(ready && !Advance(r)) routines.Remove(r);
			}
		}

		// Instantiate: copies the whole hierarchy with its components and their fields. A reference into
		// the copied hierarchy points at the copy; one outside it stays. The copy wakes at once.
		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			var root = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyHierarchy(root, map);
			copy.name = root.name + "(Clone)";
			if(position.HasValue) copy.transform.position = position.Value;
			if(rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach(var pair in new List<KeyValuePair<object, object>>(map))
				if(pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, typeof(Component));
			Register(copy.transform);
			if(!buildingAssets && !Loading && copy.activeInHierarchy) Activate(copy);
			return (T)map[original];
		}

		static void Register(Transform t)
		{
			Register(t.gameObject);
			foreach(var child in t.children) Register(child);
		}

		static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeField = src.activeField };
			map[src] = dst;
			var t = dst.transform;
			t.localPosition = src.transform.localPosition; t.localScale = src.transform.localScale; t.localEulerAngles = src.transform.localEulerAngles;
			map[src.transform] = t;
			foreach(var c in src.components)
			{
				if(c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach(var child in src.transform.children)
			{
				var childCopy = CopyHierarchy(child.gameObject, map);
				childCopy.transform.parentField = t;
				t.children.Add(childCopy.transform);
			}
			return dst;
		}

		// The game's scripts keep their public and [SerializeField] fields, as the engine saves them;
		// the stand-ins keep all their fields.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, Type stop)
		{
			bool all = src.GetType().Assembly == typeof(Engine).Assembly;
			if(src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
			for(var type = src.GetType(); type != null && type != stop && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
				foreach(var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(f.IsInitOnly || f.IsNotSerialized) continue;
					if(!all && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if(MapValue(f.GetValue(src), map, all, out object v)) f.SetValue(dst, v);
				}
		}

		static bool MapValue(object v, Dictionary<object, object> map, bool all, out object result)
		{
			result = v;
			if(v == null || v is string || v.GetType().IsValueType || v is Delegate) return true;
			if(v is Object o) { if(map.TryGetValue(o, out var m)) result = m; return true; }
			if(v is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) { MapValue(a.GetValue(i), map, all, out var e); copy.SetValue(e, i); }
				result = copy;
				return true;
			}
			var type = v.GetType();
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach(var e in (IList)v) { MapValue(e, map, all, out var m); list.Add(m); }
				result = list;
				return true;
			}
			if(type.GetCustomAttribute<SerializableAttribute>() != null && type.Assembly != typeof(object).Assembly)
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, map, typeof(object));
				result = copy;
				return true;
			}
			return all;
		}
	}

	public class Coroutine { internal bool done; }
}
