/*
 * Holds the purchase-result handling shared by every platform payment component. The first
 * instance whose Start runs keeps its GameObject across scene loads and stores its BonusDialog and
 * PayConfirmDialog children in static fields, and any later instance destroys itself. A subclass
 * starts the purchase in Pay, and the result comes back through PaySucc, PayFail or PayCancel with
 * the goods id as a string. PaySucc looks the goods up in ResourcesMgr and grants them through the
 * player's DAO. It then broadcasts Messenger events that close or refresh the matching UI, records
 * analytics, hides the confirm dialog and, in the main scene, shows the granted items.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BasePlatformPay : PlatformPay
{
    /// <summary>
    /// These fields are static, so every subclass and instance reads the dialogs found by the first
    /// Start. They stay null until that call has run.
    /// </summary>
    protected static BonusDialog dialog;
    protected static PayConfirmDialog confirmDialog;
    /// <summary>
    /// This flag is static and shared by all subclasses, so only one payment object of any subclass
    /// survives. Nothing resets it.
    /// </summary>
    private static bool isStarted;

    protected BasePlatformPay()
    {

    }

    public void Start()
    {
        if (!isStarted)
        {
            DontDestroyOnLoad(gameObject);
            // Both children must exist directly under this object. If one is missing, Find returns
            // null and the GetComponent call throws before isStarted is set.
            dialog = transform.Find("BonusDialog").GetComponent<BonusDialog>();
            confirmDialog = transform.Find("PayConfirmDialog").GetComponent<PayConfirmDialog>();
            isStarted = true;
        }
        else
        {
            // A later copy removes its own object, so the static dialogs keep pointing at the
            // first instance's children.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 支付插件回调时调用
    /// </summary>
    /// <param name="goodsId">支付id</param>
    public override void PaySucc(string goodsId)
    {
        Player player = Player.Instance;

        Dictionary<int, int> itemAmountDict = null;
        Goods goods = null;
        // This is a linear search of the goods table. goodsId must parse as an int, or int.Parse
        // throws. It must also match an entry, otherwise goods stays null for the checks below.
        foreach (Goods item_ in ResourcesMgr.Instance.GoodsList)
        {
            if (int.Parse(goodsId) == item_.Id)
            {
                goods = item_;

                // Goods 44 is handled here on its own. After its broadcast and analytics record
                // the method returns, so no grant, no dialog hiding and no bonus dialog follow.
                if (goods.Id == 44)
                {
                    Messenger.Broadcast(MessageDefine.BUY_NEW_BEE_GIFT_SUCCEED);
                    DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
                    return;
                }

                // CannonLevelUp goods get no BuyGoods call, so itemAmountDict stays null for them
                // and the bonus dialog at the end is skipped.
                if (item_.ItemType != ItemType.CannonLevelUp)
                {
                    itemAmountDict = player.GetPlayerDao().BuyGoods(player, goods);
                }
                break;
            }
        }

        // These two id checks run independently of the branch chain below. For example, goods 51
        // of type Gold would both refresh the text and close the gold shop.
        if (goods.Id == 51
            || goods.Id == 52
            || goods.Id == 53)
        {
            Messenger.Broadcast("RefreshText");
        }

        if (goods.Id == 78
            || goods.Id == 79
            || goods.Id == 80
            || goods.Id == 81
            || goods.Id == 82
            || goods.Id == 83)
        {
            Messenger.Broadcast("FullLevel");
        }

        // Only the first matching branch runs, and the type tests come before most id tests. A
        // Diamond or Gold goods is handled here even if its id also appears further down.
        if (goods.ItemType == ItemType.Diamond || goods.ItemType == ItemType.Gold)
        {
            Messenger.Broadcast("GoldShopCloseAll");
            // The price is rounded to a whole amount for the record; for example, a price of 9.9
            // is sent as 10.
            DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
            Dictionary<string, string> eventParmaters = new Dictionary<string, string>();
            // The key joins the name and the amount without a separator, so name Gold with amount
            // 500 gives Gold500. The value is the analytics user id.
            eventParmaters.Add(goods.Name + goods.Amount.ToString(), DCAgent.getUID());
            DataEyeController.Instance.OnEvent(DataEyeEvent.BuyDiamondOrGold, eventParmaters);
            // Any exception thrown while this broadcast runs is discarded, so it cannot stop the
            // dialog handling at the end of the method.
            try
            {
                Messenger.Broadcast("PurchaseSuccess");
            }
            catch
            {

            }
        }
        else if (goods.ItemType == ItemType.Cannon)
        {
            // Equips the cannon that the bought item refers to, then refreshes the shop listing.
            player.CurCannonId = ResourcesMgr.Instance.GetItem(goods.ItemId).CannonId;
            Messenger.Broadcast("RefreshRoleShop");
        }
        else if (goods.Id == 84)
        {
            Messenger.Broadcast("BuyGiftDialogClose");
        }
        else if (goods.ItemType == ItemType.Skill)
        {
            Item item = ResourcesMgr.Instance.GetItem(goods.ItemId);
            // Skill 17 returns early after reporting, so the confirm dialog is not hidden and no
            // bonus dialog opens. Other skills fall through to that cleanup.
            if (item.SkillId == 17)
            {
                Messenger.Broadcast("ReLife");
                DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
                Dictionary<string, string> eventParmaters = new Dictionary<string, string>();
                eventParmaters.Add(goods.Name, DCAgent.getUID());
                DataEyeController.Instance.OnEvent(DataEyeEvent.BuyValueBundle, eventParmaters);
                return;
            }
        }
        else if (goods.Id >= 55 && goods.Id <= 57)
        {
            // Goods 57 bought outside MainScene at level 10 or below sends the scene name as the
            // extra label; a scene named Stage3 gives 关卡Stage3. This scene test is case-sensitive,
            // unlike the one at the end.
            if (goods.Id == 57 && Application.loadedLevelName != "MainScene" && LevelMgr.Instance.GetCurLevel() <= 10)
            {
                DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, "关卡" + Application.loadedLevelName);
            }
            else
            {
                DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
            }
            // Each broadcast has its own try, so an exception from the first does not keep the
            // second from being sent.
            try
            {
                Messenger.Broadcast(MessageDefine.BUY_AUTO_OPEN_GIFT_SUCCEED);
            }
            catch
            {

            }

            try
            {
                Messenger.Broadcast(MessageDefine.BUY_GIFT_IN_SHOP_SUCCEED);
            }
            catch
            {

            }
            Dictionary<string, string> eventParmaters = new Dictionary<string, string>();
            eventParmaters.Add(goods.Name, DCAgent.getUID());
            DataEyeController.Instance.OnEvent(DataEyeEvent.BuyValueBundle, eventParmaters);
        }
        else if (goods.Id == 86)
        {
            Messenger.Broadcast("StarGiftDialogClose");
            DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
            Dictionary<string, string> eventParmaters = new Dictionary<string, string>();
            eventParmaters.Add(goods.Name, DCAgent.getUID());
            DataEyeController.Instance.OnEvent(DataEyeEvent.BuyValueBundle, eventParmaters);
        }
        else if (goods.Id == 87)
        {
            Messenger.Broadcast(MessageDefine.BUY_FIRST_PAY_SUCCEED);
            DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
        }
        else if (goods.Id == 63)
        {
            Messenger.Broadcast("LuckyGiftDialogClose");
        }
        else if (goods.Id == 85)
        {
            Messenger.Broadcast("RefreshRoleCell");
        }
        else if (goods.Id == 92
            || goods.Id == 93)
        {
            Messenger.Broadcast("RoleBundleDialogClose");
            if (goods.Id == 92)
            {
                // Bundles 92 and 93 are recorded under fixed name and id strings instead of the
                // goods object.
                DataEyeController.Instance.BuyItem("角色大礼包1", "角色大礼包1", 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
            }
            else
            {
                DataEyeController.Instance.BuyItem("角色大礼包2", "角色大礼包2", 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, string.Empty);
            }
        }

        // This runs for every goods that reaches this point, so a confirm dialog still open from
        // the purchase is closed after success.
        if (confirmDialog != null && confirmDialog.gameObject.activeSelf)
        {
            confirmDialog.gameObject.SetActive(false);
        }

        // The bonus dialog shows the granted items only when three things hold: BuyGoods returned
        // a result, the dialog was found, and the scene is named mainscene in any letter case.
        if (itemAmountDict != null && dialog != null && Application.loadedLevelName.ToLower().Equals("mainscene"))
        {
            dialog.Open(itemAmountDict);
        }
    }

    /// <summary>
    /// 支付插件回调时调用
    /// </summary>
    /// <param name="goodsId">支付id</param>
    public override void PayFail(string goodsId)
    {
        Goods goods = null;
        foreach (Goods item_ in ResourcesMgr.Instance.GoodsList)
        {
            // Each Id is compared as its decimal string, so goodsId must match Id.ToString()
            // exactly; for example, 7 matches but 07 does not.
            if (goodsId.Equals(item_.Id.ToString()))
            {
                goods = item_;
                break;
            }
        }

        // Only goods 33 reacts to a failure, by broadcasting TimeContinue. Every other id ends
        // here without any change.
        if (goods.Id == 33)
        {
            Messenger.Broadcast("TimeContinue");
            return;
        }
    }

    public override void PayCancel(string goodsId)
    {
        // A cancelled purchase takes exactly the same path as a failed one.
        PayFail(goodsId);
    }

    /// <summary>
    /// Returns the static bonus dialog, which is null until the first Start has run.
    /// </summary>
    public BonusDialog GetBonusDialog()
    {
        return dialog;
    }
}
