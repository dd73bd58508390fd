/*
 * Dialog for a fixed first-payment bundle, goods id 87. Start fills up to four icon slots from
 * that goods' gift contents, sizes each icon to its atlas sprite, and shows the price. Open and
 * Close add the dialog to, and remove it from, LevelChooseController's forbid dictionary and the
 * base dialog manager. A BUY_FIRST_PAY_SUCCEED message, subscribed in Start and removed in
 * OnDestroy, closes the dialog, marks the gift bought, saves, and refreshes the main scene
 * buttons.
 */
using UnityEngine;



public class FirstPayBundle : BaseDialog {

	public UISprite itemSprite1;
	public UISprite itemSprite2;
	public UISprite itemSprite3;
	public UISprite itemSprite4;
	public UILabel itemLabel1;
	public UILabel itemLabel2;
	public UILabel itemLabel3;
	public UILabel itemLabel4;
	public UILabel newPriceLabel;
	public UISprite closeBtnSprite;
	private Goods goods;
	private bool isInit;
	
	// Use this for initialization
	void Start () {
		if(!isInit){
			Body = transform.Find("Body").gameObject;
			CloseButton = transform.Find("Close").gameObject;

			goods = ResourcesMgr.Instance.GetGoods(87);

			UISprite bg = transform.FindChild("Body/Background").GetComponent<UISprite>();
			bg.SetDimensions(539,500);
			bg.transform.localPosition = new Vector3(0,80,0);

			var itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);
			int index = 0;
			// Slots are filled in the dictionary's enumeration order; an entry past the fourth
			// matches no case and is written into slot one.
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
				case 3:
					sprite = itemSprite4;
					label = itemLabel4;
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
				
				// The icon takes the atlas sprite's own pixel size, not the slot's preset size.
				sprite.width = spriteData.width;
				sprite.height = spriteData.height;

				index++;
			}

			newPriceLabel.text = goods.Price + " 元";
			Messenger.AddListener(MessageDefine.BUY_FIRST_PAY_SUCCEED, CloseAndHideButton);
			isInit = true;
		}
	}

	void OnDestroy(){
		Messenger.RemoveListener(MessageDefine.BUY_FIRST_PAY_SUCCEED, CloseAndHideButton);
	}

	public void Open(){
		if(!isInit){
			this.Start();
		}
		// The key is this.ToString(), and Close removes the same key, so the two calls must stay
		// paired.
		LevelChooseController.PutForbitDic(this.ToString(),1);
		base.Open();
		PutToBaseDialogMgr();
	}

	public void Buy(){
		// The goods are fetched again at purchase time rather than reusing the copy from Start.
		goods = ResourcesMgr.Instance.GetGoods(87);
		PlatformPay.INSTANCE.Pay(goods);
	}

	public void Close(){
		LevelChooseController.RemoveForbitDic(this.ToString());
		base.Close();
		RemoveFromBaseDialogMgr();
	}

	public void CloseAndHideButton() {
		Close();
		// The flag is saved so the bundle stays marked as bought, and the buttons are refreshed
		// after it is set.
		Player.Instance.IsBuyFirstPayGift = true;
		Player.Instance.SaveData();
		
		MainScenesBtnsMgr.Instance.RefreshButtons();
	}
}
