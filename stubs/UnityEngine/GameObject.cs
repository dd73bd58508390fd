// Stand-in for UnityEngine.GameObject: components, activation, SendMessage and path lookup (missing parts of a path are made as blank placeholders; a placeholder gets the single component asked of it; plural lookups return only what exists).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool placeholder, keep;
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			objName = name;
			Attach(typeof(Transform));
			EngineHost.roots.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } internal set { active = value; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineHost.Propagate(this, !was);
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineHost.live.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			var c = Attach(componentType);
			EngineHost.Added(c, true);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			var c = components.FirstOrDefault(type.IsInstanceOfType);
			return c == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? AddComponent(type) : c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			var c = GetComponentsInChildren<T>().FirstOrDefault();
			return c == null && placeholder ? (T)(object)GetComponent(typeof(T)) : c;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return EngineHost.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			if (activeInHierarchy)
				foreach (var m in components.OfType<MonoBehaviour>().ToArray()) got |= EngineHost.Send(m, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Unlike Unity's GameObject.Find, which sees only active objects and returns null on a
		/// miss, this searches inactive objects too and, on a miss, makes placeholders, so it
		/// returns null only for a name with no segments.
		/// </summary>
		public static GameObject Find(string name)
		{
			var segs = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (segs.Length == 0) return null;
			if (!name.StartsWith("/"))
				foreach (var go in EngineHost.All())
				{
					var t = go.name == segs[0] ? go.transform.Walk(segs.Skip(1), false) : null;
					if (t != null) return t.gameObject;
				}
			var root = EngineHost.roots.FirstOrDefault(r => r.name == segs[0]) ?? new GameObject(segs[0]) { placeholder = true };
			return root.transform.Walk(segs.Skip(1), true).gameObject;
		}
	}
}
