using UnityEngine;

/// <summary>
/// One row of a CellMgr list; Refresh shows the row's object.
/// </summary>
public abstract class Cell : MonoBehaviour
{
	public abstract void Refresh(object obj);
}
