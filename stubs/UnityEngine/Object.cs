// Stand-in for UnityEngine.Object: names, Destroy at the end of the frame, Instantiate, FindObjectsOfType, null after Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string objName;
		internal bool destroyed;

		internal virtual Object Owner { get { return this; } }

		public string name { get { return Owner.objName; } set { Owner.objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals stays reference equality in this stub, unlike Unity, whose Equals compares the
		/// way == does, so a destroyed object equals null there but not here.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!IsNull(obj)) EngineHost.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target.Owner as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, default(Quaternion)); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original.Owner as GameObject;
			if (src == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			var added = new List<Component>();
			foreach (var pair in map)
			{
				var c = pair.Key as Component;
				if (c == null || c is Transform) continue;
				added.Add((Component)pair.Value);
				// Every instance field below the engine base classes is copied, private and
				// non-serialized ones too, unlike Unity, whose Instantiate carries over only
				// serialized fields.
				for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(c), map));
			}
			foreach (var c in added) EngineHost.Added(c, false);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var d = new GameObject(s.name) { activeSelf = s.activeSelf, placeholder = s.placeholder };
			d.transform.Attach(parent);
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localRotation = s.transform.localRotation;
			d.transform.localScale = s.transform.localScale;
			map[s] = d;
			map[s.transform] = d.transform;
			foreach (var c in s.components)
			{
				if (c is Transform) continue;
				var dc = d.Attach(c.GetType());
				var b = c as Behaviour;
				if (b != null) ((Behaviour)dc).on = b.on;
				map[c] = dc;
			}
			foreach (var t in s.transform.children) CloneTree(t.gameObject, d.transform, map);
			return d;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object m;
			var o = v as Object;
			if (o != null) return map.TryGetValue(o, out m) ? m : v;
			var a = v as Array;
			if (a == null || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return v;
			a = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in EngineHost.All())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			var arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}
}
