/*
 * Pop-up showing an item's name and description next to the prop that opened it. Sure hides it
 * again.
 */
using UnityEngine;

public class PropInfo : MonoBehaviour {
	
	public UILabel nameLabel;
	public UILabel infoLabel;
	
	public void SetUp(PlayerItem playerItem, Transform transform)
	{
		// A null item leaves the pop-up as it was. The prop's local position plus (20, -100, 0)
		// becomes this object's local position.
		if(playerItem != null)
		{
			gameObject.SetActive ( true);
			gameObject.transform.localPosition = transform.localPosition + new Vector3 (20, -100, 0);
			Item item = ResourcesMgr.Instance.GetItem (playerItem.ItemId);
			nameLabel.text = item.Name;
			infoLabel.text = item.Description;
		}
	}
	
	void Start () {
		
	}
	
	public void Sure() {
		gameObject.SetActive ( false);
	}
}
