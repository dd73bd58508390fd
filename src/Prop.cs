/*
 * Shows one owned item slot: the item sprite scaled to fit an 86-pixel box, the owned count, and a
 * tap that opens PropInfo with a punch-scale animation. A null item hides the sprite and count and
 * disables the collider so the slot cannot be tapped.
 */
using UnityEngine;

public class Prop : MonoBehaviour {
	
	public UISprite propSprite;
	public UILabel propNumber;
	public BoxCollider boxCollider;
	public PropInfo propInfo;
	public GameObject bgObj;
	
	private PlayerItem _playerItem;
	
	public void SetUp(PlayerItem playerItem) {
		propInfo.gameObject.SetActive(false);
		// Keeps the item so OpenPropInfo can pass it on later.
		if (playerItem != null) {
			_playerItem = playerItem;
			Item item = ResourcesMgr.Instance.GetItem(playerItem.ItemId);
			SetActive(true);
			propSprite.spriteName = item.Img;
			propNumber.text = "x " + playerItem.Amount;
			
			UISpriteData data = propSprite.atlas.GetSprite(item.Img);
			// Without sprite data the size is left as it was.
			if (data == null) {
				return;
			}
			// Fits the longer side to 86 while keeping the aspect ratio. A 120x60 sprite (ratio 2)
			// becomes 86x43, and a 60x120 one (ratio 0.5) becomes 43x86.
			float xyRatio = (float)data.width / (float)data.height;
			if (xyRatio > 1f) {
				propSprite.width = 86;
				propSprite.height = (int)(86f / xyRatio);
			}
			else {
				propSprite.width = (int)(86 * xyRatio);
				propSprite.height = 86;
			}
		}else {
			SetActive(false);
		}
	}
	
	private void SetActive(bool visible)
	{
		propSprite.gameObject.SetActive(visible);
		propNumber.gameObject.SetActive(visible);
		boxCollider.enabled = visible;
	}
	// Use this for initialization
	void Start () {
	}
	
	public void OpenPropInfo()
	{
		propInfo.SetUp(_playerItem, this.transform);
		ButtonAnim();
	}

	/// <summary>
	/// Stops the running punch tween with the same name and resets the scale before starting a new
	/// one. Repeated taps therefore restart from scale one instead of stacking.
	/// </summary>
	private void ButtonAnim()
	{
		iTween.StopByName (bgObj, bgObj.name);
		bgObj.transform.localScale = Vector3.one;
		this.Invoke("ButtonAnim1", 0.01f);
	}
	
	private void ButtonAnim1()
	{
		iTween.PunchScale (bgObj, iTween.Hash ("amount", new Vector3 (0.5f, 0.5f, 0.1f), "time", 1.5f, "name", bgObj.name));
	}
	
}
