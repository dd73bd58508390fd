/*
 * Shows a confirmation for buying a pack of items and buys it through the player DAO. A successful
 * purchase opens the bonus dialog with the result and slides the dialog out. A ResponseException,
 * thrown when the player cannot pay, opens the gold shop instead.
 */
using UnityEngine;

public class SureBuyDialog : MonoBehaviour
{
    public UISprite boxSpr;
    public UILabel nameLabel;
    public UILabel itemLabel;
    public UILabel oriPriceLabel;
    public UILabel priceLabel;
    public TweenPosition mTween;

    BonusDialog bonus;
    GoldShop goldShop;
    int myGoodsId;

    void Awake()
    {
        bonus = GameObject.Find("PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
        goldShop = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor").transform.Find("Shop/GoldShop").GetComponent<GoldShop>();
    }

    /// <summary>
    /// The box sprite is named after the goods ID.
    /// </summary>
    public void SetUp(int goodsId)
    {
        myGoodsId = goodsId;
        boxSpr.spriteName = goodsId.ToString();
        var goods = ResourcesMgr.Instance.GetGoods(myGoodsId);
        nameLabel.text = goods.Name;
        var itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);
        var dic = itemGift.ItemDic;
        string itemText = string.Empty;
        foreach (var pair in dic)
        {
            itemText += pair.Key.Name + "x" + pair.Value;
            itemText += "  ";
        }
        // Every entry adds two trailing spaces, which are trimmed at the end. For example, "Ax1
        // Bx2  " becomes "Ax1  Bx2".
        if (itemText.Length >= 2)
        {
            itemText = itemText.Substring(0, itemText.Length-2);
        }
        itemLabel.text = itemText;
        priceLabel.text = goods.Price.ToString();
        // Only goods 55, 56 and 57 set an original price. For any other ID the label keeps its
        // earlier text.
        switch (goodsId)
        {
            case 55:
                oriPriceLabel.text = "82";
                break;
            case 56:
                oriPriceLabel.text = "160";
                break;
            case 57:
                oriPriceLabel.text = "270";
                break;
            default:
                break;
        }
        mTween.Play();
    }

    public void BuyPack()
    {
        Goods goods = ResourcesMgr.Instance.GetGoods(myGoodsId);
        var player = Player.Instance;
        try
        {
            var dao = player.GetPlayerDao();
            var dic = dao.BuyGoods(player, goods);
            // The dictionary returned by BuyGoods is handed straight to the bonus dialog. The
            // diamond display is flagged for refresh.
            bonus.Open(dic);
            SoundMgr.Instance.PlaySound("购买按钮", false);
            Player.Instance.needRefreshDiamond = true;
            OnClose();
        }
        catch (ResponseException)
        {
            goldShop.Open();
        }
    }

    /// <summary>
    /// The tween plays in reverse, and the object is deactivated 0.3 seconds later, once the
    /// slide-out is done.
    /// </summary>
    public void OnClose()
    {
        mTween.Play(false);
        Invoke("ActiveFalse", 0.3f);
    }

    public void ActiveFalse()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
