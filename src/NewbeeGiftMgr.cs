/*
 * Shows the paid starter gift, starts the purchase, and grants the items once a purchase-success
 * message arrives. Open builds the dialog lazily on its first call: it caches Body and the bonus
 * animator, then SetUp creates one tile per gift entry in rows of three. SetUp also subscribes
 * Recieve to BUY_NEW_BEE_GIFT_SUCCEED. Pay only starts the platform payment. The grant happens in
 * Recieve when the message is broadcast, and OnDestroy removes that listener. Open and Close pair
 * adding and removing this dialog from LevelChooseController's forbid table and the dialog
 * manager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NewbeeGiftMgr : BaseDialog
{

	public NewbeeItem newbeeItemPre;
	public UIGrid grid;
	public UISprite closeBtnSprite;
	public GameObject freegift;
	/// <summary>
	/// Guards Open so SetUp, and with it the message subscription, runs at most once per instance.
	/// </summary>
	private bool isInited = false;

	private List<NewbeeGift> newbeeGiftList = new List<NewbeeGift> ();
	private List<NewbeeItem> newbeeItemList = new List<NewbeeItem> ();
	private Dictionary<int, int> itemDic = new Dictionary<int, int> ();  //保存礼包内物品信息，不保存金额，金额单独一个传输
	private List<int> itemIdList = new List<int> ();
	private List<Transform> transList = new List<Transform> ();

	private List<Transform> transList_Free = new List<Transform>();

	private BonusAnimMgr bonusAnimMgr;

	private float pointY;

	/// <summary>
	/// Unlike the free gift, amounts are used and granted exactly as listed, with no division by
	/// ten.
	/// </summary>
	private void SetUp()
	{
		Clear ();
		this.freegift.SetActive (false);
		newbeeGiftList = ResourcesMgr.Instance.NewbeeGiftList;
		foreach (NewbeeGift gift in newbeeGiftList) {
			GameObject newbeeItemGameObject = Instantiate (this.newbeeItemPre.gameObject) as GameObject;
			newbeeItemGameObject.transform.parent = this.grid.transform;
			newbeeItemGameObject.transform.localScale = this.newbeeItemPre.transform.localScale;
			newbeeItemGameObject.transform.localPosition = this.newbeeItemPre.transform.localPosition;
			newbeeItemGameObject.SetActive (true);
			NewbeeItem newbeeItem = newbeeItemGameObject.GetComponent<NewbeeItem>();
			
			Item item = ResourcesMgr.Instance.GetItem (gift.ItemId);
			newbeeItem.SetUp (item, gift.Amount,gift.Name);
			// Dictionary.Add throws if two gift entries share an ItemId.
			itemDic.Add (gift.ItemId, gift.Amount);
			itemIdList.Add (gift.ItemId);
			
			this.newbeeItemList.Add (newbeeItem);
			transList.Add(newbeeItem.transform);
		}
		this.newbeeItemPre.gameObject.SetActive (false);
		// Three tiles per row at x -150, 0, 150. The first three sit at y 63 and the rest at y
		// -63, continuing rightwards past three.
		for (int i = 0; i < newbeeItemList.Count;++i )
		{
			if(i<3)
			{
				newbeeItemList[i].transform.localPosition = new Vector3(-150+150*i,63,0);
			}
			else
			{
				newbeeItemList[i].transform.localPosition = new Vector3(-150+150*(i-3),-63,0);
			}
		}
		base.transform.FindChild ("Body/BG/Button").transform.localPosition = new Vector3 (0, -200, 0);
		// Because Open calls SetUp only once, Recieve is registered once. The matching removal is
		// in OnDestroy.
		Messenger.AddListener (MessageDefine.BUY_NEW_BEE_GIFT_SUCCEED, Recieve);

	}
	private void Clear()
	{
		foreach (NewbeeItem newbeeItem in newbeeItemList) {
			if(newbeeItem != null)
			{
				UnityEngine.Object.Destroy(newbeeItem.gameObject);
			}
		}
		itemIdList.Clear ();
		this.newbeeItemList.Clear ();
		this.newbeeGiftList.Clear ();
		this.itemDic.Clear ();
	}

	/// <summary>
	/// The forbid key is this.ToString(), and Close removes that same key, so both calls must run
	/// on the same instance.
	/// </summary>
	public void Open()
	{
		if(!this.isInited)
		{
			Body = this.transform.Find("Body").gameObject;
			this.isInited = true;
			bonusAnimMgr = GameObject.Find("UIRoot/Camera/Panel/CenterAnchor").transform.Find("BonusAnimMgr").GetComponent<BonusAnimMgr>();
			SetUp();
		}
		LevelChooseController.PutForbitDic(this.ToString(),1);
		base.Open();
		this.PutToBaseDialogMgr();
	}
	
	public void Close()
	{
		LevelChooseController.RemoveForbitDic(this.ToString());
		base.Close();
		this.RemoveFromBaseDialogMgr();
	}
	
	/// <summary>
	/// The purchase result is not handled here. Items arrive through Recieve when
	/// BUY_NEW_BEE_GIFT_SUCCEED is broadcast.
	/// </summary>
	public void Pay()
	{
		//新手礼包44
		Goods goods = ResourcesMgr.Instance.GetGoods(44);
		PlatformPay.INSTANCE.Pay(goods);
	}

	/// <summary>
	/// Grants the amounts in itemDic, flags the paid gift as received and saves before closing.
	/// Only then does it play the bonus animation from the tile transforms and refresh the
	/// main-scene buttons so they reflect the new flag.
	/// </summary>
	private void Recieve()
	{
		Player.Instance.GetPlayerDao().NewbeeGift(Player.Instance, itemDic);
		Player.Instance.HasReceivedNewbeeGift = true;
		Player.Instance.GetPlayerDao().SaveData(Player.Instance);
		
		this.Close();

		bonusAnimMgr.Open(itemIdList, transList);
		MainScenesBtnsMgr.Instance.RefreshButtons();//刷新所有按钮
	}
	
		private void OnDestroy() {
			Messenger.RemoveListener(MessageDefine.BUY_NEW_BEE_GIFT_SUCCEED, Recieve);
		}
}
