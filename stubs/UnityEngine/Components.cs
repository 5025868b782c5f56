// Stand-in for the Unity engine's built-in components (physics, camera, audio, animation, meshes):
// plain state; trigger contacts and raycasts work on bounds. No physics solver, renderer or mixer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds WorldBounds () { return new Bounds(transform.position, Vector3.zero); }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Bounds WorldBounds ()
		{
			// The axis-aligned bounds of the transformed box.
			Matrix4x4 m = transform.localToWorldMatrix;
			var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds WorldBounds ()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r);
		}
	}

	[Flags] public enum RigidbodyConstraints { None = 0 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	/// <summary>Trigger contacts between overlapping collider bounds, and raycasts against non-trigger bounds.</summary>
	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static void Reset () { contacts.Clear(); }

		static List<Collider> Active ()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
		}

		internal static void Simulate ()
		{
			List<Collider> cols = Active();
			var bounds = cols.Select(c => c.WorldBounds()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					// A contact needs only one trigger and no Rigidbody, and only entering is
					// reported, while Unity needs a Rigidbody on one side and also sends
					// OnTriggerStay and OnTriggerExit.
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					if (cols[i].gameObject == cols[j].gameObject || !bounds[i].Intersects(bounds[j])) continue;
					var pair = (cols[i], cols[j]);
					now.Add(pair);
					if (!contacts.Contains(pair)) entered.Add(pair);
				}
			contacts.Clear();
			contacts.UnionWith(now);
			foreach (var (a, b) in entered)
			{
				if (a.destroyed || b.destroyed) continue;
				Notify(a, b);
				if (!b.destroyed && !a.destroyed) Notify(b, a);
			}
		}

		static void Notify (Collider self, Collider other)
		{
			var targets = new List<GameObject> { self.gameObject };
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (GameObject go in targets)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					if (!mb.destroyed && go.activeInHierarchy) Engine.Send(mb, "OnTriggerEnter", other);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			// Hits are tested against each collider's axis-aligned bounds, so a sphere or a
			// rotated box is hit at its box, while Unity tests the collider's own shape.
			foreach (Collider c in Active().Where(c => !c.isTrigger))
			{
				float t;
				// As in the engine, a ray that starts inside a collider doesn't hit it.
				if (!c.WorldBounds().Contains(origin) && RayBox(origin, d, c.WorldBounds(), out t) && t <= best)
				{
					best = t; found = true;
					hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
				}
			}
			return found;
		}

		static bool RayBox (Vector3 o, Vector3 d, Bounds b, out float t)
		{
			float tMin = 0, tMax = float.MaxValue;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return false; continue; }
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic;
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		/// <summary>An orthographic view straight down at the camera's position: screen centre is the camera.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			// The orthographic flag is not read, so a perspective camera maps screen points the
			// same way, while Unity projects through its perspective.
			float unit = 2 * orthographicSize / Screen.height;
			return transform.position + transform.right * ((p.x - Screen.width / 2f) * unit) + transform.up * ((p.y - Screen.height / 2f) * unit) + transform.forward * p.z;
		}
	}

	public enum LightShadows { None, Hard }
	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create (string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, time;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing advances time or ends playback, so isPlaying stays true until Stop, even after a
		/// non-looping clip would have ended in Unity.
		/// </summary>
		public void Play () { isPlaying = true; time = 0; }
		public void Stop () { isPlaying = false; }
		/// <summary>
		/// This plays nothing and creates no object, while Unity creates a temporary audio source
		/// that plays the clip.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip c, Vector3 position) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		/// <summary>The triggers set on this animator, in order.</summary>
		public readonly List<string> triggers = new List<string>();
		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
		public void SetTrigger (string name) { triggers.Add(name); }
		/// <summary>The bools set on this animator.</summary>
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool (string name, bool value) { bools[name] = value; }
	}

	public class Animation : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int playCount;
		/// <summary>
		/// isPlaying never returns to false here, while in Unity it turns false once a non-looping
		/// system has finished.
		/// </summary>
		public void Play () { isPlaying = true; playCount++; }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		internal MinMaxCurve rate = new MinMaxCurve(10);

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule (ParticleSystem s) { system = s; }
			public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
		}
		public struct MinMaxCurve
		{
			public float constant, constantMin, constantMax;
			public MinMaxCurve (float c) { constant = constantMin = constantMax = c; }
		}
	}

	[Serializable]
	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public class Mesh : Object
	{
		// As in the engine, the arrays are copied in and out.
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] u = new Vector2[0];
		int[] t = new int[0];
		BoneWeight[] w = new BoneWeight[0];
		Matrix4x4[] bp = new Matrix4x4[0];
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])n.Clone(); } set { n = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])u.Clone(); } set { u = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])t.Clone(); } set { t = (int[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])w.Clone(); } set { w = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])bp.Clone(); } set { bp = (Matrix4x4[])value.Clone(); } }
		public Bounds bounds;
		public void RecalculateBounds ()
		{
			if (v.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(v[0], Vector3.zero);
			foreach (Vector3 p in v) b.Encapsulate(p);
			bounds = b;
		}
		public void RecalculateNormals ()
		{
			var sum = new Vector3[v.Length];
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
				for (int k = 0; k < 3; k++) sum[t[i + k]] += f;
			}
			n = sum.Select(x => x.normalized).ToArray();
		}
		internal Mesh Copy ()
		{
			return new Mesh { name = name, vertices = v, normals = n, uv = u, triangles = t, boneWeights = w, bindposes = bp, bounds = bounds };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] Mesh instance;
		/// <summary>This filter's own copy of the shared mesh, made on first use, as in the engine.</summary>
		public Mesh mesh
		{
			get
			{
				if (instance == null && sharedMesh != null) { instance = sharedMesh.Copy(); sharedMesh = instance; }
				return instance;
			}
			set { instance = value; sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
	}

	public class Sprite : Object { }
}
