// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain objects that the host in Engine.cs drives; no rebuilt engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }

	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		/// <summary>
		/// Runtime hash codes can repeat across objects, while Unity's instance ids are unique
		/// among live objects.
		/// </summary>
		public int GetInstanceID () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode () { return GetInstanceID(); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, t => { t.position = position; t.rotation = rotation; });
		}

		public static void Destroy (Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy (Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			// This marks the root of the given object's hierarchy, while Unity only accepts root
			// objects and warns when given a child.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T> (bool includeInactive = false) where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (go is T g) found.Add(g);
				foreach (Component c in go.components) if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keptOnLoad;
		internal readonly bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject () : this("New Game Object") { }
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			isPrefab = Engine.buildingPrefab;
			transform = (Transform)Activator.CreateInstance(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			transform.gameObject = this;
			this.components.Add(transform);
			if (!isPrefab) Engine.Register(this);
			foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool inScene { get { return !transform.root.gameObject.isPrefab; } }
		internal bool live { get { return !destroyed && inScene && activeInHierarchy; } }

		public void SetActive (bool value)
		{
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (inScene && was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent (Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T> () { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T> (GameObject go, bool includeInactive, List<T> list)
		{
			if (go.destroyed || (!includeInactive && !go.activeSelfValue)) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		/// <summary>
		/// Inactive objects are searched too, while Unity's default search skips inactive objects.
		/// </summary>
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Cloner.FillSerializedNulls(c);
			if (inScene) Engine.ComponentAdded(c);
			return c;
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// An undefined tag gives an empty array in this stub, while Unity throws.
			return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
		public static GameObject Find (string name)
		{
			// The name is compared whole, so a path containing '/' finds nothing unless an object
			// carries that exact name, while Unity follows the path down the hierarchy.
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T> () { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (gameObject != null && gameObject.live) Engine.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && gameObject != null && gameObject.live; } }
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal float waitStart;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines () { Engine.StopCoroutines(this, x => true); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public void SetParent (Transform p) { SetParent(p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy, wasInScene = gameObject.inScene;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasInScene && gameObject.inScene && was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
		}
		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children[i]; }
		public Transform Find (string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentValue == null ? local : parentValue.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint (Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformVector (Vector3 v) { return localToWorldMatrix.MultiplyVector(v); }
		public void LookAt (Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
