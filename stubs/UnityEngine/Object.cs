// Stand-in for the engine (Unity): objects, game objects, components and the transform hierarchy,
// with only the members the game's scripts call. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only the members the game's scripts call are here, and Destroy, DontDestroyOnLoad and
	/// Instantiate hand their work to the Engine class.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null and is false as a bool, as in the engine.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.KeepOnLoad(obj); }
		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeField = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			Attach(new Transform());
			if(register) Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeField; } }
		public bool activeInHierarchy { get { return activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool InScene { get { return !isAsset && !destroyed; } }

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if(InScene && !Engine.Loading && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach(var c in components) if(c is T t && !c.destroyed) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach(var c in components) if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string typeName)
		{
			foreach(var c in components)
				for(var t = c.GetType(); t != null; t = t.BaseType)
					if(t.Name == typeName && !c.destroyed) return c;
			return null;
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if(activeField == value) return;
			bool was = activeInHierarchy;
			activeField = value;
			if(!InScene || Engine.Loading) return;
			if(!was && activeInHierarchy) Engine.Activate(this);
			else if(was && !activeInHierarchy) Engine.Deactivate(this);
		}

		// Calls the named method (public or private) on every script of this object.
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

		// Active scene objects only, by name.
		public static GameObject Find(string name)
		{
			// Names are matched whole here. In the engine, a name holding '/' is walked as a path
			// through the hierarchy, but here it only matches an object whose own name contains
			// the slash.
			foreach(var go in Engine.SceneObjects())
				if(go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string typeName) { return go.GetComponent(typeName); }
		public bool CompareTag(string t) { return go.tag == t; }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, unlike the engine's property, so turning it off or on here calls
		/// no OnDisable or OnEnable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMethod(GetType(), methodName, 0);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return parentField; }
			set
			{
				Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
				if(parentField != null) parentField.children.Remove(this);
				parentField = value;
				if(value != null) value.children.Add(this);
				position = pos;
				localScale = value == null ? scale : Vector3.Divide(scale, value.lossyScale);
				eulerAngles = euler;
			}
		}

		public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }

		public Vector3 position
		{
			// Unlike the engine, the parent's rotation is left out: a child's offset is only
			// scaled by its parent, never turned, so the result matches the engine only while no
			// parent is rotated.
			get { return parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition); }
			set { localPosition = parentField == null ? value : Vector3.Divide(value - parentField.position, parentField.lossyScale); }
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Angles are added per axis, which matches the engine's composed rotation only
				// while parent and child turn about one shared axis, such as z.
				Vector3 e = parentField == null ? localEulerAngles : parentField.eulerAngles + localEulerAngles;
				return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));
			}
			set { localEulerAngles = parentField == null ? value : value - parentField.eulerAngles; }
		}

		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach(var part in path.Split('/'))
			{
				Transform next = null;
				foreach(var c in t.children) if(c.name == part && !c.destroyed) { next = c; break; }
				if(next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Only turns about z, by the world z angle, while the engine applies the full rotation, so
		/// x and y angles have no effect here.
		/// </summary>
		public Vector3 TransformDirection(Vector3 direction) { return Vector3.RotateZ(direction, eulerAngles.z); }
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		/// <summary>
		/// Adds to the local angles, where the engine composes the turn with the current rotation;
		/// the two agree only while every turn is about the same one axis.
		/// </summary>
		public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }
	}
}
