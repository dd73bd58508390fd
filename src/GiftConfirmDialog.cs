/*
 * Confirmation popup for a shop gift bundle. Open activates it and fills up to three item slots
 * from the gift's contents, hiding the third slot when there are exactly two items. It shows the
 * name with the price and disables the shop manager's tap recognizer. Close re-enables the
 * recognizer and runs either from the button or from the BUY_GIFT_IN_SHOP_SUCCEED message after
 * payment.
 */
using UnityEngine;

public class GiftConfirmDialog :MonoBehaviour {
	public UISprite itemSprite1;
	public UISprite itemSprite2;
	public UISprite itemSprite3;
	public UILabel itemLabel1;
	public UILabel itemLabel2;
	public UILabel itemLabel3;
	public GameObject item3;
	public UILabel newPriceLabel;
	public BoxCollider buttonCollider;
	public UILabel giftName;
	public GameObject closeBtn;
	public GameObject buyBtn;
	
	private Goods goods;
	private ShopManager shopManager;

	// Use this for initialization
	void Start () {
		// Start runs on the first frame after the first Open activates the object, so the listener
		// and the fixed button layout are applied once, after Init has already filled the slots.
		Messenger.AddListener(MessageDefine.BUY_GIFT_IN_SHOP_SUCCEED, Close);

		closeBtn.transform.localPosition = new  Vector3(267,307,0);
		closeBtn.transform.localScale  = Vector3.one;
		closeBtn.GetComponentInChildren<UISprite>().color = Color.white;

		
		buyBtn.transform.localPosition = new Vector3(0, 75, 0);
	}
	
	void OnDestroy () {
		Messenger.RemoveListener(MessageDefine.BUY_GIFT_IN_SHOP_SUCCEED, Close);
	}

	private void Init(Goods _goods, ShopManager _shopManager){
		buttonCollider.enabled = true;
		goods = _goods;
		shopManager =_shopManager;
		// shopManager is kept so Close can turn the recognizer back on; Close depends on an
		// earlier Open having set it.
		shopManager.GetTapReconizer.enabled = false;
		
		var itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);
		// Only a count of exactly two hides slot three; any other count, including one, shows it.
		if(itemGift.ItemDic.Count == 2) {
			item3.SetActive(false);
		} else {
			item3.SetActive(true);
		}
		int index = 0;
		foreach(var kv in itemGift.ItemDic){
			UISprite sprite = itemSprite1;
			UILabel label = itemLabel1;
			switch(index){
			case 0:
				break;
			case 1:
				sprite = itemSprite2;
				label = itemLabel2;
				break;
			case 2:
				sprite = itemSprite3;
				label = itemLabel3;
				break;
			}
			sprite.spriteName = kv.Key.Img;
			label.text = "x" + kv.Value;
			
			var spriteData = sprite.atlas.GetSprite(kv.Key.Img);
			if (spriteData == null) {
				// A sprite missing from the atlas keeps the slot's size; the next item takes the next slot.
				index++;
				continue;
			}
			
			sprite.width = spriteData.width;
			sprite.height = spriteData.height;
			index++;
		}
		
		// The separate price label is hidden, and the price appears after the gift name as name +
		// price + " 元".
		newPriceLabel.gameObject.SetActive(false);
		giftName.text = _goods.Name + goods.Price + " 元";
		
	}
	
	public void Open(Goods _goods,ShopManager _shopManager){

		gameObject.SetActive(true);
		Init(_goods, _shopManager);
	}
	
	public void Buy(){
		PlatformPay.INSTANCE.Pay(goods);
	}
	
	public void Close(){
		gameObject.SetActive(false);
		
		shopManager.GetTapReconizer.enabled = true;
	}
}
