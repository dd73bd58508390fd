/*
 * A gold shop row that shows one goods' name, yuan price and amount, and pays for it when its
 * button is clicked. Init finds the child widgets by fixed paths and wires the button to OnClick
 * in code. It runs from Awake or, lazily, from Refresh, whichever comes first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShopItem : MonoBehaviour {

	private Goods goods;

	private UILabel nameLabel;
	private UILabel priceLabel;
	private UIButton buyButton;
	
	private GameObject diamondObj;
	private UISprite diamondSprite;
	private UILabel dimaondNumberLabel;
	private UILabel dimaondGiveLabel;

	private GameObject goldObj;
	private UISprite goldSprite;
	private UILabel goldNumberLabel;
	private UILabel goldGiveLabel;
	public GoldShop goldShop;

	private bool isInit = false;
	private void Awake(){
		if(!isInit) Init ();
	}

	private void Init(){
		nameLabel = transform.Find("Name").GetComponent<UILabel>();
		priceLabel = transform.Find("PriceLabel").GetComponent<UILabel>();
		
		diamondObj = transform.Find("Diamond").gameObject;
		diamondSprite = transform.Find("Diamond/DiamondSprite").GetComponent<UISprite>();
		dimaondGiveLabel = transform.Find("Diamond/SpriteY/GiveLabel").GetComponent<UILabel>();
		dimaondNumberLabel = transform.Find("Diamond/NumberLabel").GetComponent<UILabel>();
		
		goldObj = transform.Find("Gold").gameObject;
		goldSprite = transform.Find("Gold/GoldSprite").GetComponent<UISprite>();
		goldGiveLabel = transform.Find("Gold/GiveLabel").GetComponent<UILabel>();
		goldNumberLabel = transform.Find("Gold/NumberLabel").GetComponent<UILabel>();
		
		buyButton = transform.Find("Button").GetComponent<UIButton>();
		List<EventDelegate> eventDelegateList = new List<EventDelegate>();
		// The delegate binds by the method name "OnClick", so that public method must keep this
		// name for the button to work.
		EventDelegate eventDelegate = new EventDelegate(this,"OnClick");
		eventDelegateList.Add(eventDelegate);
		// Assigning a new list replaces any click delegates set on the button beforehand.
		buyButton.onClick = eventDelegateList;

		isInit = true;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Refresh(Goods goods){
		if(!isInit) Init ();
		this.goods = goods;

		nameLabel.text = goods.Name;
		priceLabel.text = goods.Price + " 元";
		if(goods.ItemType == ItemType.Diamond) {
			diamondObj.SetActive(true);
			// Price*10 is added and then subtracted, so the shown value is Amount followed by 钻;
			// for example, price 6 and amount 60 give 60 + 60 - 60 = 60, shown as "60钻".
			dimaondNumberLabel.text = ((goods.Price * 10f) + goods.Amount - (goods.Price*10f))+ "钻";
			dimaondGiveLabel.text = "";
		} else {
			diamondObj.SetActive(true);
			// Goods that are not diamonds show the raw amount with no unit.
			dimaondNumberLabel.text = goods.Amount + "";
			dimaondGiveLabel.text = "";
		}
	}
	
	public void OnClick(){
		PlatformPay.INSTANCE.Pay(goods);
	}
}
