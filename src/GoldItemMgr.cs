/*
 * Builds the gold shop list by cloning a hidden template row for each shop-visible goods with
 * ItemId 1, parenting the clones under the grid and repositioning it. Refresh destroys the
 * previous clones first, so each Open rebuilds the list from ResourcesMgr.GoodsList. Close hides
 * the panel and resets Time.timeScale to 1, and the GoldItemMgrClose message can also trigger it.
 */
using UnityEngine;
using System.Collections.Generic;


public class GoldItemMgr : MonoBehaviour {

	public GameObject goldItemPar;
	public UIGrid grid;
	public UIPanel panel;
	public BonusDialog bonus;
		
	private List<GameObject> goldItemList = new List<GameObject>();
	// Use this for initialization
	void Start () {
		// The template stays hidden so only clones appear; each clone is activated explicitly.
		goldItemPar.SetActive(false);

		if(bonus == null){
			// The BonusDialog prefab is loaded and placed under this object only when none was
			// assigned.
			GameObject dialog = Instantiate(Resources.Load("Prefabs/BonusDialog")) as GameObject;
			dialog.transform.parent = gameObject.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;
			bonus = dialog.GetComponent<BonusDialog>();
		}
	
		Messenger.AddListener("GoldItemMgrClose", Close);
		Refresh();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void Refresh() {
		Clear();
		
		var list = ResourcesMgr.Instance.GoodsList;
		foreach(var item in list){
			if(item.ItemId == 1 && item.ShowInShop) {
				var go = Instantiate(goldItemPar,goldItemPar.transform.localPosition,goldItemPar.transform.localRotation) as GameObject;
				go.transform.parent = grid.transform;
				go.transform.localScale = goldItemPar.transform.localScale;
				go.SetActive(true);
				var goldItem = go.GetComponent<GoldItem>();
				goldItem.SetGoods(item);
				goldItem.goldItemMgr = this;
				goldItemList.Add(go);
			}
		}
		// The grid is flagged to reposition, and the panel is refreshed so the new rows are laid
		// out and drawn.
		grid.repositionNow = true;
		panel.Refresh();
	}
	
	private void Clear(){
		foreach(var item in goldItemList){
			Destroy(item);
		}
		goldItemList.Clear();
	}
	
	public void Open(){
		gameObject.SetActive(true);
		Refresh();
	}


	
	public void Close(){
		gameObject.SetActive(false);
		Time.timeScale = 1f;
	}

	public void OnDestroy() {
		Messenger.RemoveListener("GoldItemMgrClose", Close);
	}
	
}
