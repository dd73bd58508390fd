/*
 * Shows one life item in the buy-life dialog and lets the player either buy it with diamonds or
 * use a copy they already own. Refresh decides which button to show from the player's held amount.
 * BuyItem and UseItem change player data through the player DAO, then fly the "Live" child toward
 * the dialog's lives icon. When that tween ends, LiveAnimEnd hides the icon and broadcasts
 * BuyLiveDialogRefresh so the dialog can redraw.
 */
using UnityEngine;
using System.Collections.Generic;



public class BuyLiveItem : MonoBehaviour {
	public UILabel nameLable;
	public UISprite itemSprite;
	public UILabel amountLabel;

	public GameObject useBtnObj;
	public GameObject priceBtnObj;
	public UILabel priceLabel;
	public UISprite bgSprite;

	private Goods goods;

	private GameObject liveObj;
	private Vector3 srcPosition;
	private Vector3 destPosition;

	private bool isInit;

	// Use this for initialization
	void Start () {
		// Start can run twice, because Refresh calls it directly when it is invoked before Unity's
		// own Start; the flag keeps the two positions captured only once.
		if(!isInit){
			liveObj = transform.Find("Live").gameObject;
			srcPosition = liveObj.transform.position;
			// The target is a world position read once, so if the dialog moves later the animation
			// still flies to the old spot.
			destPosition = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog/Body/Top/Lives/Live").transform.position;
			isInit = true;
		} 
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Refresh(Goods goods){
		if(!isInit){
			this.Start();
		}

		this.goods = goods;
		nameLable.text = goods.Name;
		itemSprite.spriteName = goods.Img;

		var playerItem = Player.Instance.GetPlayerItem(goods.ItemId);
		// A missing item record and a zero amount are handled alike: the price button shows and
		// the amount label is hidden.
		if(playerItem == null || playerItem.Amount == 0) {
			useBtnObj.SetActive(false);
			priceBtnObj.SetActive(true);
			priceLabel.text =  goods.Price + string.Empty;
			amountLabel.gameObject.SetActive(false);
		} else {
			useBtnObj.SetActive(true);
			priceBtnObj.SetActive(false);
			amountLabel.gameObject.SetActive(true);
			amountLabel.text = playerItem.Amount + string.Empty;
		}
	}

	public void BuyItem() {
		var player = Player.Instance;
		// With too few diamonds the gold shop opens instead, and nothing is charged, animated or
		// logged.
		if (player.Diamond < goods.Price) {
			UIManager.Instance.goldShop.Open();
		} else {
			player.GetPlayerDao().BuyGoods(player, goods);
			LiveAnimPlay();

			DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.Diamond, string.Empty);
			var eventDicData = new Dictionary<string, string>();
			eventDicData.Add(goods.Name, DCAgent.getUID());
			DataEyeController.Instance.OnEvent(DataEyeEvent.BuyLives, eventDicData);
		}
	}

	public void UseItem() {
		var player = Player.Instance;
		player.GetPlayerDao().UseItem(player, 0, goods.ItemId, 1);
		LiveAnimPlay();
	}

	private void LiveAnimPlay() {
		liveObj.gameObject.SetActive(true);
		// Resetting to the start position makes a repeated play begin at the item rather than
		// where the last tween stopped.
		liveObj.transform.position = srcPosition;
		iTween.MoveTo(liveObj, iTween.Hash("position", destPosition,
		                                   "time", 0.6f,
		                                   "oncomplete", "LiveAnimEnd",
		                                   "oncompletetarget", gameObject,
		                                   "easeType", iTween.EaseType.linear));
	}

	void LiveAnimEnd() {
		liveObj.SetActive(false);
		Messenger.Broadcast("BuyLiveDialogRefresh");
	}
}
