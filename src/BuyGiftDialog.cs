/*
 * Shows one of three gift panels chosen by Open(type): types 1 and 2 show fixed panels, and type 3
 * loads goods 84 and lists its gift items. Buy resolves the goods for the stored type. It either
 * spends in-game currency through PlayerDAO and opens the bonus dialog with the result, or sends
 * type 3 goods to platform payment. Buy1 to Buy3 check the player's diamonds against goods 55 to
 * 57 and show either the confirmation dialog or the gold shop.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyGiftDialog : BaseDialog
{
	public UILabel title;
	public GameObject newGift;
	public GameObject overflowGift;
    public GameObject mistGift;
    public SureBuyDialog sbDialog;
	public BonusDialog bonus;
	public Dialog dialog;
	public GoldShop goldItemMgr;

	//抢购盛宴按钮
	public UISprite newGiftPriceSprite;

    private Goods mistGoods;
    public UISprite mistSpr1;
    public UISprite mistSpr2;
    public UISprite mistSpr3;
    public UILabel mistNum1;
    public UILabel mistNum2;
    public UILabel mistNum3;
    public UILabel oriPrice;
    public UILabel nowPrice;

	private GameObject bodyObj;
	private bool isInit = false;

	private GameObject closeButtonObj;
	private int type = 1;

    void Awake()
    {
        // Open calls Awake itself when the object was never active, so this guard keeps the
        // lookups and the listener from being set up twice.
        if (!isInit)
        {
            
            Messenger.AddListener("BuyGiftDialogClose", Close);

            bonus = GameObject.Find("PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
            Body = transform.Find("InnerFrame").gameObject;
			CloseButton = transform.Find("Button-Back").gameObject;
			goldItemMgr = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor").transform.Find("Shop/GoldShop").GetComponent<GoldShop>();
            isInit = true;
            sbDialog.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("BuyGiftDialogClose", Close);
    }


	void Update ()
	{
	}

	public void Open(int type)
	{
        if (!isInit)
        {
            Awake();
        }

        LevelChooseController.PutForbitDic(this.ToString(), 1);

		Open();

		PutToBaseDialogMgr();

		// Stored for Buy, which reads it to pick the goods.
		this.type = type;
        
        if (type == 1)
        {
            mistGift.gameObject.SetActive(false);
			newGift.gameObject.SetActive(true);
			
			overflowGift.gameObject.SetActive(false);

		}else if(type == 2){
            mistGift.gameObject.SetActive(false);
			newGift.gameObject.SetActive(false);
			
			overflowGift.gameObject.SetActive(true);

		}
        else if (type == 3)
        {
            mistGift.gameObject.SetActive(true);
            newGift.gameObject.SetActive(false);
            overflowGift.gameObject.SetActive(false);

            // Buy reads mistGoods for type 3, so buying type 3 depends on this call having run.
            GetMistGoods();

            Debug.Log(mistGoods.Price.ToString() + "<<");

            ItemGift itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(mistGoods.ItemId);
            // The dictionary is copied into a list so its items can be read by position 0 to 2.
            List<KeyValuePair<Item, int>> itemList = new List<KeyValuePair<Item, int>>();
            foreach (KeyValuePair<Item, int> valuePair in itemGift.ItemDic)
            {
                itemList.Add(valuePair);
            }
          
            // All sprites are set before any count. A gift with fewer than three items therefore
            // throws at the first missing index, and the catch leaves every count label as it was.
            try
            {
                mistSpr1.spriteName = itemList[0].Key.Img;
                mistSpr2.spriteName = itemList[1].Key.Img;
                mistSpr3.spriteName = itemList[2].Key.Img;
                mistNum1.text = "X " + itemList[0].Value.ToString();
                mistNum2.text = "X " + itemList[1].Value.ToString();
                mistNum3.text = "X " + itemList[2].Value.ToString();
            }
            catch
            {
            }
        }
	}

	public void Close()
	{
		base.Close();

		LevelChooseController.RemoveForbitDic(this.ToString());

		RemoveFromBaseDialogMgr();
	}

    private void GetMistGoods()
    {
        mistGoods = ResourcesMgr.Instance.GetGoods(84);
    }

	public void Buy()
	{
		// Type 1 buys goods 44, type 2 goods 45, and type 3 the goods loaded in Open(3).
		int goodsId = 44;
		if(this.type == 2){
			goodsId = 45;
		}
        else if (this.type == 3)
        {
            goodsId = mistGoods.Id;
        }

		Goods goods = ResourcesMgr.Instance.GetGoods(goodsId);
		Player player = Player.Instance;
		// Goods of type SpecialItemGift are bought in-game; a ResponseException from BuyGoods
		// sends the player to the gold shop instead.
		if(goods.ItemType == ItemType.SpecialItemGift){
			try
			{
				PlayerDAO playerDao = player.GetPlayerDao();
				Dictionary<int,int> result = playerDao.BuyGoods(player,goods);
			
				bonus.Open(result);
				
				SoundMgr.Instance.PlaySound("购买按钮");

				Close();
			}
			catch(ResponseException)
			{
				goldItemMgr.Open();
			}
		}else if(type == 3){
			PlatformPay.INSTANCE.Pay(goods);
		}
	}

    public void Buy1()
    {
        if (CanBuyPack(55))
        {
            sbDialog.gameObject.SetActive(true);
            sbDialog.SetUp(55);
        }
        else
        {
            goldItemMgr.Open();
        }
    }

    public void Buy2()
    {
        if (CanBuyPack(56))
        {
            sbDialog.gameObject.SetActive(true);
            sbDialog.SetUp(56);
        }
        else
        {
            goldItemMgr.Open();
        }
    }

    public void Buy3()
    {
        if (CanBuyPack(57))
        {
            sbDialog.gameObject.SetActive(true);
            sbDialog.SetUp(57);
        }
        else
        {
            goldItemMgr.Open();
        }
    }

    private bool CanBuyPack(int goodsId)
    {
        // The click sound plays on every check, including when the price is not affordable.
        SoundMgr.Instance.PlaySound("购买按钮");

        Goods goods = ResourcesMgr.Instance.GetGoods(goodsId);
        Player player = Player.Instance;
        // Affordable when diamonds equal or exceed the price; for example, 100 diamonds against a
        // price of 100 returns true.
        if (player.Diamond >= goods.Price)
        {
            return true;
        }

        return false;
    }

    public void OpenMist()
    {
        Open(3);
    }
}
