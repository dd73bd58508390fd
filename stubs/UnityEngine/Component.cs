// Stand-in for UnityEngine.Component, Behaviour and Transform (hierarchy, local and world placement, path lookup).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		internal override Object Owner { get { return go; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public Component GetComponent(System.Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool on = true, enableSent;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (!awoken) return;
				if (value) EngineHost.Wake(this); else EngineHost.Sleep(this, false);
			}
		}

		public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal void Attach(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this); else EngineHost.roots.Remove(go);
			parentTransform = p;
			if (p != null) p.children.Add(this); else EngineHost.roots.Add(go);
		}

		public void SetParent(Transform p)
		{
			if (p == parentTransform) return;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Attach(p);
			position = pos;
			rotation = rot;
			localScale = parentTransform == null ? scale : Div(scale, parentTransform.lossyScale);
			if (was != go.activeInHierarchy) EngineHost.Propagate(go, !was);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// The object at the path, active or not; missing parts are made as blank placeholders.
		public Transform Find(string name) { return Walk(name.Split('/').Where(s => s.Length > 0), true); }
		/// <summary>
		/// Like Find here, this never gives null for an absent child, unlike Unity's Transform.Find
		/// and FindChild, which return null when nothing matches.
		/// </summary>
		public Transform FindChild(string name) { return Find(name); }

		internal Transform Walk(IEnumerable<string> segs, bool create)
		{
			var t = this;
			foreach (var s in segs)
			{
				var next = t.children.FirstOrDefault(c => c.name == s);
				if (next == null)
				{
					if (!create) return null;
					next = new GameObject(s) { placeholder = true }.transform;
					next.Attach(t);
				}
				t = next;
			}
			return t;
		}
	}
}
