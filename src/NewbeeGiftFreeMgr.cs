/*
 * Shows the free starter gift as a grid of item tiles and grants those items when the player
 * claims it. Awake builds one tile per entry of ResourcesMgr.Instance.NewbeeGiftList from the
 * inactive template tile, records each item id with its reduced amount, and lays the tiles out in
 * rows of four. RecieveFree later sends the recorded items to the player DAO and saves. It then
 * plays the bonus animation from the tiles' transforms and marks the free gift as taken.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NewbeeGiftFreeMgr : BaseDialog {


	public NewbeeItem newbeeItemPre;

	public UIGrid grid;
	private BonusAnimMgr bonusAnimMgr;

	private float pointY;

	private List<NewbeeGift> newbeeGiftList = new List<NewbeeGift> ();
	private List<NewbeeItem> newbeeItemList = new List<NewbeeItem> ();
	private Dictionary<int, int> itemDic = new Dictionary<int, int> ();  //保存礼包内物品信息，不保存金额，金额单独一个传输
	private List<int> itemIdList = new List<int> ();
	private List<Transform> transList = new List<Transform> ();

	
	
	/// <summary>
	/// Setup runs once when the component wakes, so the tiles reflect the gift list as loaded at
	/// that moment.
	/// </summary>
	private void Awake() {
		this.Clear ();
		Body = this.transform.Find("Body").gameObject;
		this.bonusAnimMgr = GameObject.Find("UIRoot/Camera/Panel/CenterAnchor").transform.Find("BonusAnimMgr").GetComponent<BonusAnimMgr>();

		this.newbeeGiftList = ResourcesMgr.Instance.NewbeeGiftList;
		foreach (NewbeeGift gift in newbeeGiftList) {
			GameObject newbeeItemGameObject = Instantiate (this.newbeeItemPre.gameObject) as GameObject;
			newbeeItemGameObject.transform.parent = this.grid.transform;
			newbeeItemGameObject.transform.localScale = this.newbeeItemPre.transform.localScale;
			newbeeItemGameObject.transform.localPosition = this.newbeeItemPre.transform.localPosition;
			newbeeItemGameObject.SetActive(true);
			NewbeeItem newbeeItem = newbeeItemGameObject.GetComponent<NewbeeItem>();

			Item item = ResourcesMgr.Instance.GetItem (gift.ItemId);
			int amount = gift.Amount;
			// Amounts of ten or more are divided by ten with integer division, so 25 shows and
			// grants 2, 10 gives 1, and 9 stays 9.
			if (gift.Amount >= 10)
			{
				amount /= 10;
			}
			newbeeItem.SetUp (item, amount,gift.Name);
			// Dictionary.Add throws on a repeated key, so two gift entries with the same ItemId
			// stop setup here.
			itemDic.Add (gift.ItemId, amount);
			itemIdList.Add (gift.ItemId);

			this.newbeeItemList.Add (newbeeItem);
			transList.Add(newbeeItem.transform);
		}
		this.newbeeItemPre.gameObject.SetActive (false);
		// Tiles 0–3 sit on the top row at y 63 with x = -206 + 127*i (-206, -79, 48, 175), and
		// later tiles use the row at y -63. Nothing wraps after eight, so tile 8 lands at x 302.
		for (int i = 0; i < newbeeItemList.Count;++i )
		{
			if(i<4)
			{
				newbeeItemList[i].transform.localPosition = new Vector3(-206+127*i,63,0);
			}
			else
			{
				newbeeItemList[i].transform.localPosition = new Vector3(-206+127*(i-4),-63,0);
			}
		}
	}

	/// <summary>
	/// Destroys the tile objects and empties the id, tile, gift and amount collections so a rebuild
	/// starts from nothing. The transform list is not emptied here.
	/// </summary>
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
	/// The dialog is hidden before the grant and save. The bonus animation then receives the id
	/// list and the tile transforms, which were filled in the same order. The outer NewbeeGiftMgr,
	/// two parents up, is closed only when AutoOpenNewbeeGift is off.
	/// </summary>
	public void RecieveFree()
	{
		gameObject.SetActive(false);
		Player.Instance.GetPlayerDao().NewbeeGift(Player.Instance, itemDic);
		Player.Instance.GetPlayerDao().SaveData(Player.Instance);

		this.bonusAnimMgr.Open(itemIdList,transList); 

		Player.Instance.IsGetNewbeeGift_Free = true;
		Player.Instance.SaveData();

		if(!Player.Instance.AutoOpenNewbeeGift)
		{
			transform.parent.parent.GetComponent<NewbeeGiftMgr>().Close();
		}
	}
}
