// Stand-in for the Unity engine's player loop, driven by a host (the example and the tests) on simulated
// time: script messages, coroutines, end-of-frame destruction, scene loads. No rebuilt engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static int deferDepth;
		static float fixedAccumulator;
		internal static bool buildingPrefab;
		internal static string pendingScene;
		internal static string activeScene = "";
		internal static int activeSceneIndex;

		/// <summary>Exceptions thrown by scripts, logged as the engine logs them; the loop goes on.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();
		/// <summary>The length of one frame of the host's loop, in unscaled seconds.</summary>
		public static float frameTime = 1f / 60f;

		/// <summary>Clears every object, prefab, scene, input and time; PlayerPrefs stay unless clear is set.</summary>
		public static void Reset (bool clearPrefs = true)
		{
			foreach (GameObject go in all.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			all.Clear(); coroutines.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); builders.Clear(); sceneOrder.Clear();
			deferred.Clear(); deferDepth = 0; fixedAccumulator = 0; pendingScene = null; activeScene = ""; exceptions.Clear();
			Time.Reset(); Input.Reset(); Physics.Reset(); Screen.Reset(); Application.Reset(); Random.InitState(0);
			if (clearPrefs) PlayerPrefs.DeleteAll();
		}

		/// <summary>Registers the builder of a scene: it creates the objects that the scene file would hold.</summary>
		public static void AddScene (string name, Action build)
		{
			builders[name] = build;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		/// <summary>Builds a prefab: objects made inside build are outside the scene, get no messages and aren't found.</summary>
		public static GameObject Prefab (Func<GameObject> build)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = was; }
		}

		/// <summary>Loads a scene at once, as the engine loads the first one.</summary>
		public static void LoadScene (string name)
		{
			if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build.");
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
			activeScene = name;
			activeSceneIndex = sceneOrder.IndexOf(name);
			var kept = SceneObjects().ToList();
			Defer(builders[name]);
			foreach (GameObject go in kept)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb.isActiveAndEnabled) Send(mb, "OnLevelWasLoaded", activeSceneIndex);
		}

		/// <summary>Runs build with Awake and OnEnable held back until it is done, as a scene load or Instantiate does.</summary>
		internal static void Defer (Action build)
		{
			deferDepth++;
			try { build(); }
			finally
			{
				if (--deferDepth == 0)
				{
					var list = deferred.ToList();
					deferred.Clear();
					// Each script once, its object's children too: those added while it was off weren't queued.
					foreach (MonoBehaviour mb in list.Where(g => g.live).SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).Distinct().ToList())
						if (mb.gameObject.live && !mb.awoken) Wake(mb);
				}
			}
		}

		/// <summary>Runs one frame of frameTime (or dt) unscaled seconds.</summary>
		public static void Frame () { Frame(frameTime); }
		public static void Frame (float dt)
		{
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; RunStart(mb); }
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
				Physics.Simulate();
			}
			Time.deltaTime = frameDelta;
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
			RunCoroutines();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
			EndOfFrame();
		}

		/// <summary>Runs frames until seconds of unscaled time have passed.</summary>
		public static void Run (float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		static void EndOfFrame ()
		{
			var due = timedDestroys.Where(p => p.Key <= Time.time).ToList();
			foreach (var p in due) { timedDestroys.Remove(p); destroyQueue.Add(p.Value); }
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Input.EndFrame();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			return all.Where(g => !g.destroyed && g.inScene).ToList();
		}
		static List<MonoBehaviour> Behaviours ()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in all.ToArray())
				if (go.live) list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}

		internal static void Register (GameObject go) { all.Add(go); }

		internal static void ComponentAdded (Component c)
		{
			if (!c.gameObject.live) return;
			if (deferDepth > 0) { if (!deferred.Contains(c.gameObject)) deferred.Add(c.gameObject); return; }
			if (c is MonoBehaviour mb) Wake(mb);
		}

		internal static void ActivationChanged (GameObject go, bool active)
		{
			if (deferDepth > 0 && active) { if (!deferred.Contains(go)) deferred.Add(go); return; }
			if (active)
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Wake(mb);
			else
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
				{
					if (mb.awoken && mb.enabled && WasActive(mb.gameObject, go)) Send(mb, "OnDisable");
					StopCoroutines(mb, x => true);
				}
		}
		// Whether an object under root was active before root was switched off.
		static bool WasActive (GameObject go, GameObject root)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.gameObject == root) return true;
				if (!t.gameObject.activeSelf) return false;
			}
			return true;
		}


		static void Wake (MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			if (mb.enabled && mb.gameObject.live) Send(mb, "OnEnable");
		}

		internal static void EnabledChanged (Behaviour b, bool value)
		{
			if (b is MonoBehaviour mb && mb.awoken) Send(mb, value ? "OnEnable" : "OnDisable");
		}

		static void RunStart (MonoBehaviour mb)
		{
			MethodInfo m = FindMessage(mb.GetType(), "Start");
			if (m == null) return;
			object result = Call(mb, m, null);
			if (result is IEnumerator e) StartCoroutine(mb, e);
		}

		internal static MethodInfo FindMessage (Type t, string name)
		{
			MethodInfo found;
			if (messages.TryGetValue((t, name), out found)) return found;
			for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
			{
				found = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
				if (found != null) break;
			}
			messages[(t, name)] = found;
			return found;
		}

		/// <summary>Sends a message to a script, as the engine does: found by name, private ones too.</summary>
		public static void Send (MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		static object Call (MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		public static void LogException (Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			// On an inactive object the coroutine comes back already marked done and nothing is
			// logged, whereas Unity refuses to start it and logs an error.
			if (!owner.gameObject.activeInHierarchy) { co.done = true; return co; }
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static bool Ready (Coroutine co)
		{
			object w = co.waitingFor;
			if (w is WaitForSeconds s) return Time.time >= co.waitStart + s.seconds;
			if (w is Coroutine c) return c.done;
			// Every other yielded value, null included, counts as ready at the next pass after
			// Update. So a yield instruction that in Unity waits for the end of the frame or for
			// the next fixed step resumes here after the next Update instead.
			return true;
		}

		static void RunCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}

		static void Advance (Coroutine co)
		{
			co.waitingFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); moved = false; co.stack.Clear(); }
				if (!moved)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine c && c.done) continue;
				co.waitingFor = y;
				co.waitStart = Time.time;
				return;
			}
		}

		internal static void Destroy (Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0) timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else destroyQueue.Add(obj);
		}

		internal static void DestroyNow (Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool wasLive = go.live;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) Teardown(c, wasLive);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				all.Remove(go);
			}
			else if (obj is Component c)
			{
				Teardown(c, c.gameObject.live);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Teardown (Component c, bool live)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (live && mb.awoken && mb.enabled) Send(mb, "OnDisable");
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
			}
			c.destroyed = true;
		}
	}
}
