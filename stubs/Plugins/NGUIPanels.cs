// Stands in for NGUI's UIPanel, UIGrid, UIScrollView, UICenterOnChild and SpringPanel (layout and scrolling move transforms; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// NGUI rebuilds the panel's draw calls here; the console has no draw calls, so there is nothing to rebuild.
	public void Refresh()
	{
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Lays the active children out in one row, cellWidth apart.
	public void Reposition()
	{
		List<Transform> children = Children(transform);
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
	}

	internal static List<Transform> Children(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in parent)
			if (t.gameObject.activeSelf) list.Add(t);
		return list;
	}
}

public class UIScrollView : MonoBehaviour
{
	internal Vector3 origin;

	void Awake()
	{
		origin = transform.localPosition;
	}

	// x and y are fractions of the content's spread (0 = left/top edge, 1 = right/bottom edge).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		foreach (SpringPanel sp in gameObject.GetComponents<SpringPanel>()) sp.enabled = false;
		float x0 = 0f, x1 = 0f, y0 = 0f, y1 = 0f;
		foreach (UIWidget w in gameObject.GetComponentsInChildren<UIWidget>())
		{
			Vector3 p = w.transform.position - transform.position;
			x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x);
			y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y);
		}
		transform.localPosition = origin - new Vector3(x0 + x * (x1 - x0), y1 - y * (y1 - y0), 0f);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject { get; private set; }

	void OnEnable()
	{
		Recenter();
	}

	// Springs the scroll view above so that the child nearest its centre sits at the centre.
	public void Recenter()
	{
		UIScrollView view = null;
		for (Transform t = transform; t != null && view == null; t = t.parent)
		{
			UIScrollView[] found = t.gameObject.GetComponents<UIScrollView>();
			if (found.Length > 0) view = found[0];
		}
		if (view == null) return;
		Transform best = null;
		Vector3 target = view.origin;
		float bestDistance = float.MaxValue;
		foreach (Transform child in UIGrid.Children(transform))
		{
			Vector3 rel = child.position - view.transform.position;
			float d = SpringPanel.Distance(view.transform.localPosition + rel, view.origin);
			if (d < bestDistance)
			{
				bestDistance = d;
				best = child;
				target = view.origin - rel;
			}
		}
		if (best == null) return;
		centeredObject = best.gameObject;
		SpringPanel.Begin(view.gameObject, target, 8f).onFinished = onFinished;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel[] found = go.GetComponents<SpringPanel>();
		SpringPanel sp = found.Length > 0 ? found[0] : go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	internal static float Distance(Vector3 a, Vector3 b)
	{
		return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}

	// Eases towards the target as NGUI's spring does (each millisecond closes strength/1000 of the gap).
	void Update()
	{
		float ms = Math.Min(Time.unscaledDeltaTime, 1f) * 1000f;
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, 1f - (float)Math.Pow(1f - strength * 0.001f, ms));
		if (Distance(pos, target) < 0.5f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
		if (!enabled && onFinished != null) onFinished();
	}
}
