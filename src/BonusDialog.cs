using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the items just received: one copy of the row Body/Item per item, with its name and amount.
/// </summary>
public class BonusDialog : BaseDialog
{
	private List<GameObject> rows = new List<GameObject>();

	public void Open(Dictionary<int, int> itemAmounts)
	{
		base.Open();
		GameObject template = transform.Find("Body/Item").gameObject;
		template.SetActive(false);
		foreach (GameObject row in rows)
		{
			Destroy(row);
		}
		rows.Clear();
		foreach (KeyValuePair<int, int> kv in itemAmounts)
		{
			GameObject row = CellMgr.Copy(template, template.transform.parent);
			row.transform.localPosition = template.transform.localPosition + Vector3.up * (-60f * rows.Count);
			Item item = ResourcesMgr.Instance.GetItem(kv.Key);
			row.GetComponent<UILabel>().text = (item != null ? item.Name : kv.Key.ToString()) + " x" + kv.Value;
			rows.Add(row);
		}
	}
}
