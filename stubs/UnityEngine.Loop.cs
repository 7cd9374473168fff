// Stand-in for the Unity 4 engine (UnityEngine): the player loop. A host builds a scene inside
// Scene.Load (Awake and OnEnable come after the build, as when Unity loads a scene), turns prefabs out
// of it with Scene.Prefab, then steps frames: Start, FixedUpdate with triggers, Update, Invoke,
// coroutines, LateUpdate, audio and animation time, OnGUI, end of frame, pending destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<long> touching = new HashSet<long>();
		static bool loading;
		// length of one frame in real seconds
		public static float frameLength = 0.02f;
		public static event Action Cleared, FrameStarted;

		public static void Load(Action build)
		{
			Clear();
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
				if (go.activeInHierarchy) ActivationChanged(go, new HashSet<Behaviour>());
		}

		public static void Clear()
		{
			objects.Clear(); destroys.Clear(); touching.Clear();
			Resources.registry.Clear();
			Time.time = Time.fixedTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0;
			Time.timeScale = 1; Time.deltaTime = Time.unscaledDeltaTime = 0; Time.fixedDeltaTime = 0.02f;
			Input.Reset();
			AudioSource.playing.Clear();
			Application.quitRequested = false;
			if (Cleared != null) Cleared();
		}

		// takes go and its children out of the scene: found by nothing, updated never, until instantiated
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in go.transform.Self()) { t.go.inScene = false; objects.Remove(t.go); }
			return go;
		}
		public static GameObject Prefab(string resourceName, GameObject go) { Resources.registry[resourceName] = Prefab(go); return go; }

		// a scene object by name or path, active or not: for hosts and tests
		public static GameObject Find(string name)
		{
			return objects.FirstOrDefault(o => o.name == name) ?? objects.Select(o => o.transform.Find(name)).Where(t => t != null).Select(t => t.gameObject).FirstOrDefault();
		}

		// the scene objects of that name, active or not, in the order they were made
		public static GameObject[] FindAll(string name) { return objects.Where(o => o.name == name).ToArray(); }

		public static bool Quit { get { return Application.quitRequested; } }

		// runs for the given seconds of real time, frame by frame
		public static void Run(float seconds)
		{
			int n = Mathf.Max(1, Mathf.RoundToInt(seconds / frameLength));
			for (int i = 0; i < n && !Application.quitRequested; i++) Step();
		}

		public static void Step() { Step(frameLength); }
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.realtimeSinceStartup += dt;
			float sdt = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			Time.time += sdt;
			Time.deltaTime = sdt;
			if (FrameStarted != null) FrameStarted();

			foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start", null); }

			float now = Time.time;
			while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= now + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var b in Live()) if (b.started) Call(b, "FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
				Triggers();
				Resume(c => c.waitFor is WaitForFixedUpdate);
			}
			Time.time = now;
			Time.deltaTime = sdt;

			foreach (var b in Live()) if (b.started) Call(b, "Update", null);
			foreach (var b in Live()) RunInvokes(b);
			Resume(c => c.frame < Time.frameCount && Ready(c));
			foreach (var b in Live()) if (b.started) Call(b, "LateUpdate", null);
			AudioSource.Advance(sdt);
			Animation.Advance(sdt);
			// OnGUI is called once per frame here with no GUI event, unlike Unity, which calls it
			// several times per frame (layout, repaint and input events).
			foreach (var b in Live()) if (b.started) Call(b, "OnGUI", null);
			Resume(c => c.waitFor is WaitForEndOfFrame);

			foreach (var d in destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void Resume(Func<Coroutine, bool> due)
		{
			var list = Live().SelectMany(b => b.coroutines).Where(due).ToList();
			foreach (var c in list) Advance(c);
		}

		internal static void Advance(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more || c.done)
			{
				c.done = true;
				c.owner.coroutines.Remove(c);
				return;
			}
			c.waitFor = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.waitFor is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waitFor).seconds;
		}

		static void RunInvokes(MonoBehaviour b)
		{
			foreach (var i in b.invokes.ToList())
			{
				if (Time.time < i.Value[0] - 1e-5f) continue;
				if (i.Value[1] < 0) b.invokes.Remove(i); else i.Value[0] += Mathf.Max(i.Value[1], 1e-4f);
				Call(b, i.Key, null);
			}
		}

		// the behaviours that get callbacks now: enabled, on active objects in the scene
		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && !b.destroyed).ToList();
		}
		internal static IEnumerable<Component> AllComponents() { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components); }

		internal static HashSet<Behaviour> ActiveBehaviours(GameObject go)
		{
			return new HashSet<Behaviour>(go.transform.Self().Where(t => t.go.activeInHierarchy)
				.SelectMany(t => t.go.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed));
		}

		internal static void ActivationChanged(GameObject go, HashSet<Behaviour> was)
		{
			if (loading || !go.inScene) return;
			foreach (var t in go.transform.Self().ToList())
			{
				if (!t.go.activeInHierarchy) continue;
				t.go.awoken = true;
				foreach (var mb in t.go.components.OfType<MonoBehaviour>().ToList())
					if (!mb.awakeCalled) { mb.awakeCalled = true; Call(mb, "Awake", null); }
			}
			var now = ActiveBehaviours(go);
			foreach (var b in was.Where(b => !now.Contains(b)))
			{
				var mb = b as MonoBehaviour;
				if (mb == null) continue;
				Call(mb, "OnDisable", null);
				if (!mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
			}
			foreach (var b in now.Where(b => !was.Contains(b)).OfType<MonoBehaviour>()) Call(b, "OnEnable", null);
		}

		internal static void ComponentAdded(Component c)
		{
			var mb = c as MonoBehaviour;
			if (loading || !c.go.inScene || mb == null || !c.go.activeInHierarchy) return;
			c.go.awoken = true;
			mb.awakeCalled = true;
			Call(mb, "Awake", null);
			if (mb.enabled) Call(mb, "OnEnable", null);
		}

		internal static void EnabledChanged(Behaviour b, bool was)
		{
			var mb = b as MonoBehaviour;
			if (loading || mb == null || !b.go.inScene) return;
			bool now = b.enabled && b.go.activeInHierarchy;
			if (now && !was) Call(mb, "OnEnable", null);
			if (!now && was) Call(mb, "OnDisable", null);
		}

		internal static void ScheduleDestroy(Object o, float at) { destroys.Add(new KeyValuePair<Object, float>(o, at)); }

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			var go = o as GameObject;
			if (go != null)
			{
				var was = ActiveBehaviours(go);
				foreach (var b in was.OfType<MonoBehaviour>()) Call(b, "OnDisable", null);
				foreach (var t in go.transform.Self().ToList())
				{
					foreach (var c in t.go.components.ToList())
					{
						var mb = c as MonoBehaviour;
						if (mb != null && mb.awakeCalled) { Call(mb, "OnDestroy", null); mb.StopAllCoroutines(); }
						c.destroyed = true;
					}
					t.go.destroyed = true;
					objects.Remove(t.go);
				}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				return;
			}
			var comp = o as Component;
			if (comp != null)
			{
				var mb = comp as MonoBehaviour;
				if (mb != null && mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable", null);
				if (mb != null) { Call(mb, "OnDestroy", null); mb.StopAllCoroutines(); }
				comp.destroyed = true;
				comp.go.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		static void Triggers()
		{
			var cols = AllComponents().OfType<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.go == b.go) continue;
					// A pair qualifies when either collider is a trigger or either has a
					// rigidbody. Because of that, two solid colliders where one has a rigidbody
					// also get OnTriggerEnter here. Unity would send OnCollisionEnter in that
					// case, and needs a trigger for OnTriggerEnter.
					if (!(a.isTrigger || b.isTrigger || a.attachedRigidbody != null || b.attachedRigidbody != null)) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					long key = ((long)a.GetHashCode() << 32) ^ (uint)b.GetHashCode();
					now.Add(key);
					if (touching.Contains(key)) continue;
					foreach (var mb in a.go.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter", b);
					foreach (var mb in b.go.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter", a);
				}
			// A pair that stops overlapping is just dropped from the set. Unlike Unity, neither
			// OnTriggerExit nor OnTriggerStay is ever sent.
			touching = now;
		}

		internal static MethodInfo FindMethod(Type t, string name, int argc)
		{
			string key = t.FullName + ":" + name + ":" + argc;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var ty = t; ty != null && m == null; ty = ty.BaseType)
			{
				var all = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name);
				m = all.FirstOrDefault(x => x.GetParameters().Length == argc) ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			methods[key] = m;
			return m;
		}

		// calls a message by name on any visibility; a method returning IEnumerator runs as a coroutine
		internal static bool Call(Component target, string name, object arg)
		{
			var m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return false;
			object r = null;
			try { r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			var en = r as IEnumerator;
			if (en != null && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine(en);
			return true;
		}

		public static readonly List<Exception> errors = new List<Exception>();
		static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}
	}

	// Instantiate: a deep copy of a GameObject hierarchy with its components, serialized fields copied
	// and references inside the copied hierarchy pointed at the copies
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			foreach (var t in src.transform.Self())
			{
				var ng = new GameObject(true) { name = t.go.name, tag = t.go.tag, layer = t.go.layer, active = t.go.activeSelf };
				map[t.go] = ng;
				foreach (var c in t.go.components)
				{
					var nc = (Component)Activator.CreateInstance(c.GetType(), true);
					ng.AddInternal(nc);
					map[c] = nc;
					pairs.Add(new KeyValuePair<Component, Component>(c, nc));
				}
			}
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var t in src.transform.Self())
			{
				var nt = ((GameObject)map[t.go]).transform;
				if (t != src.transform) { nt.parentT = ((GameObject)map[t.parentT.go]).transform; nt.parentT.children.Add(nt); }
				nt.go.inScene = true;
				Scene.objects.Add(nt.go);
			}
			var root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			root.transform.position = pos ?? src.transform.position;
			root.transform.rotation = rot ?? src.transform.rotation;
			root.transform.localScale = src.transform.lossyScale;
			if (root.activeInHierarchy) Scene.ActivationChanged(root, new HashSet<Behaviour>());
			return (Object)map[original];
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			Assembly stubs = typeof(Object).Assembly;
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					if (t.Assembly != stubs && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.FieldType.IsSubclassOf(typeof(Delegate))) continue;
					f.SetValue(dst, Map(f.GetValue(src), map));
				}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			var arr = v as Array;
			if (arr != null)
			{
				var copy = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < arr.Length; i++) copy.SetValue(Map(arr.GetValue(i), map), i);
				return copy;
			}
			var list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) copy.Add(Map(e, map));
				return copy;
			}
			// Any other value is returned as it is, so the clone and the original share it. This
			// covers a dictionary or an instance of a plain class. Unity instead copies
			// serializable classes field by field and does not copy types it cannot serialize.
			return v;
		}
	}
}
