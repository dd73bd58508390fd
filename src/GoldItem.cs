/*
 * One gold pack entry in the gold list. GoldItemMgr passes in its Goods through SetGoods, Start
 * writes the image, amount and yuan price into the labels, and BuyGold sends the goods to platform
 * payment.
 */
using UnityEngine;

public class GoldItem : MonoBehaviour {

	public Goods goods;
	public UISprite goldSprite;
	public UILabel  goodNumberLabel;
	public UISprite  goodPriceSprite;
	public UILabel priceLabel;

	public GoldItemMgr goldItemMgr;
	// Use this for initialization
	void Start () {
		// The labels are filled only in Start, so SetGoods must be called before the first frame;
		// later calls leave the display unchanged.
		if(goods != null){
			goldSprite.spriteName = goods.Img;
			goodNumberLabel.text = goods.Amount.ToString();
			priceLabel.text = "￥"+goods.Price.ToString();
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetGoods(Goods goods){
		this.goods = goods;
	}
	
	public void BuyGold(){
		PlatformPay.INSTANCE.Pay(goods);
	}
}
