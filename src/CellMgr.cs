using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List view: Refresh shows one copy of the template (a row holding a Cell) in the grid per object.
/// </summary>
public class CellMgr : MonoBehaviour
{
	public UIScrollView scrollView;
	public UIGrid grid;
	public GameObject template;

	private List<GameObject> cells = new List<GameObject>();

	public void Refresh(List<object> objs)
	{
		foreach (GameObject cell in cells)
		{
			Destroy(cell);
		}
		cells.Clear();
		template.SetActive(false);
		foreach (object obj in objs)
		{
			GameObject cell = Copy(template, grid.transform);
			cell.GetComponent<Cell>().Refresh(obj);
			cells.Add(cell);
		}
		grid.repositionNow = true;
	}

	/// <summary>
	/// A shown copy of the template under the parent.
	/// </summary>
	public static GameObject Copy(GameObject template, Transform parent)
	{
		GameObject copy = Instantiate(template) as GameObject;
		copy.transform.parent = parent;
		copy.transform.localScale = template.transform.localScale;
		copy.SetActive(true);
		return copy;
	}
}
