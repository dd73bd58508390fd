// Stand-in for the Unity player loop: scenes, frames, lifecycle messages by reflection, coroutines, Invoke, destroys and placeholder children for empty public fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static string dataPath = Environment.CurrentDirectory, resourcesPath = Environment.CurrentDirectory, sceneName = "", pendingScene;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> live = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>(), invokes = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();
		static List<Component> building;
		static double last = -1;
		static int fillDepth;

		public static bool QuitRequested { get; internal set; }
		public static List<GameObject> Roots { get { return roots.ToList(); } }

		public static void Configure(string persistentDataPath, string resourcesPath)
		{
			dataPath = persistentDataPath;
			EngineHost.resourcesPath = resourcesPath;
			System.IO.Directory.CreateDirectory(persistentDataPath);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void PressKey(KeyCode key) { pressed.Add(key); }

		public static void LoadScene(string name)
		{
			foreach (var r in roots.Where(r => !r.keep).ToList()) DestroyNow(r);
			sceneName = name;
			Action build;
			// Unity refuses a level it cannot load and keeps the current scene; here the old
			// scene's objects are already destroyed, so the result is an empty scene.
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.Log("scene " + name + " is not part of this code: loaded empty");
				return;
			}
			var made = building = new List<Component>();
			try { build(); }
			finally { building = null; }
			foreach (var c in made) Fill(c);
			foreach (var c in made) Wake(c);
		}

		public static void RunFrame()
		{
			double now = clock.Elapsed.TotalSeconds;
			Time.unscaledDeltaTime = last < 0 ? 0 : (float)(now - last);
			last = now;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			down = pressed;
			pressed = new HashSet<KeyCode>();
			var all = live.OfType<MonoBehaviour>().ToList();
			foreach (var m in all)
				if (m.awoken && !m.started && !m.destroyed && m.isActiveAndEnabled) { m.started = true; Send(m, "Start"); }
			foreach (var m in all)
				if (m.started && !m.destroyed && m.isActiveAndEnabled) Send(m, "Update");
			foreach (var i in invokes.ToList())
				if (i.until <= Time.time && invokes.Remove(i) && !i.owner.destroyed && !Send(i.owner, i.name))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			foreach (var co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				if (!co.done && co.frame != Time.frameCount && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (var m in all)
				if (m.started && !m.destroyed && m.isActiveAndEnabled) Send(m, "LateUpdate");
			foreach (var d in destroys.ToList())
				if (d.Value <= Time.time && destroys.Remove(d)) DestroyNow(d.Key);
			if (pendingScene != null)
			{
				var s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
			down.Clear();
		}

		static bool Ready(Coroutine co)
		{
			var www = co.wait as WWW;
			var inner = co.wait as Coroutine;
			// Any other yielded value, null included, resumes on the next frame here; Unity gives
			// some yield instructions their own timing instead.
			return co.wait is WaitForSeconds ? Time.time >= co.until : www != null ? www.isDone : inner == null || inner.done;
		}

		internal static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			object y;
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
				y = co.routine.Current;
			}
			catch (Exception e) { co.done = true; Debug.LogError(e); return; }
			var nested = y as IEnumerator;
			if (nested != null) y = co.owner.StartCoroutine(nested);
			var w = y as WaitForSeconds;
			if (w != null) co.until = Time.time + w.seconds;
			co.wait = y;
		}

		// A component was added (AddComponent or Instantiate): during a scene build its placeholder fields and Awake wait for the build's end.
		internal static void Added(Component c, bool fill)
		{
			if (building != null) { building.Add(c); return; }
			if (fill) Fill(c);
			Wake(c);
		}

		// Each public field still null of type GameObject, Transform or a stand-in component gets a child named after it.
		static void Fill(Component c)
		{
			if (fillDepth >= 3 || c.destroyed) return;
			fillDepth++;
			try
			{
				foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					var t = f.FieldType;
					bool stand = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
						&& (t.Assembly == typeof(GameObject).Assembly || t.Assembly.GetName().Name == "Plugins");
					// Unity has nothing like this: an unassigned public reference field simply
					// stays null there, while this stub gives it a child object, nested at most
					// three fills deep.
					if (!stand || f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null) continue;
					var child = c.transform.Find(f.Name).gameObject;
					f.SetValue(c, t == typeof(GameObject) ? (object)child : child.GetComponent(t) ?? child.AddComponent(t));
				}
			}
			finally { fillDepth--; }
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			var m = c as MonoBehaviour;
			if (!c.awoken) { c.awoken = true; if (m != null) Send(m, "Awake"); }
			if (m != null && m.enabled && !m.enableSent && !m.destroyed && m.gameObject.activeInHierarchy) { m.enableSent = true; Send(m, "OnEnable"); }
		}

		internal static void Sleep(Component c, bool stopCoroutines)
		{
			var m = c as MonoBehaviour;
			if (m == null) return;
			if (m.enableSent) { m.enableSent = false; Send(m, "OnDisable"); }
			if (stopCoroutines) m.StopAllCoroutines();
		}

		internal static void Propagate(GameObject go, bool on)
		{
			if (building != null) return;
			foreach (var c in go.components.ToList())
				if (go.activeInHierarchy == on) { if (on) Wake(c); else Sleep(c, true); }
			foreach (var t in go.transform.children.ToList())
				if (t.gameObject.activeSelf) Propagate(t.gameObject, on);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			var c = o as Component;
			if (go != null)
			{
				// Still active here, so Propagate would skip them: every enabled script of the tree gets OnDisable, as in Unity.
				foreach (var k in Tree(go).SelectMany(g => g.components).ToList()) Sleep(k, true);
				foreach (var g in Tree(go).ToList())
				{
					foreach (var k in g.components) Kill(k);
					g.destroyed = true;
				}
				go.transform.Attach(null);
				roots.Remove(go);
			}
			else if (c != null && !(c is Transform))
			{
				Sleep(c, true);
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
			c.destroyed = true;
			live.Remove(c);
		}

		internal static IEnumerable<GameObject> All() { return roots.ToList().SelectMany(Tree); }

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
		}

		// Finds a message method by name, public or not, most-derived declaration first; with an argument a one-parameter method is preferred.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = Tuple.Create(type, name, withArg);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1)
					.OrderBy(mi => mi.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
			return methods[key] = found;
		}

		// Calls a message on a component by name (Unity's messages, SendMessage, Invoke); an IEnumerator result runs as a coroutine.
		internal static bool Send(Component target, string name, object arg = null)
		{
			var mi = FindMethod(target.GetType(), name, arg != null);
			if (mi == null) return false;
			try
			{
				var r = mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new[] { arg }) as IEnumerator;
				if (r != null) ((MonoBehaviour)target).StartCoroutine(r);
			}
			catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); }
			return true;
		}
	}
}
