using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flies each received item's icon from its badge to the target, then removes the icon.
/// </summary>
public class BonusAnimMgr : MonoBehaviour
{
	public Transform target;

	public void Open(List<int> itemIds, List<Transform> fromTransforms)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < itemIds.Count; i++)
		{
			GameObject icon = new GameObject("Bonus" + itemIds[i]);
			icon.transform.parent = transform;
			icon.transform.position = fromTransforms[i].position;
			icon.AddComponent<UISprite>().spriteName = ResourcesMgr.Instance.GetItem(itemIds[i]).Img;
			TweenUtil.AddTweenPosition(icon, icon.transform.localPosition, target.localPosition, 0.8f, delegate() {
				Destroy(icon);
			});
		}
	}
}
