/*
 * Simulates payment in the editor. Pay grants the goods at once and replays the success broadcasts
 * of BasePlatformPay.PaySucc, without calling a native store or recording analytics. PaySucc is
 * never called, so the confirm dialog is not hidden here. Goods 44 only broadcasts its message and
 * returns before anything is granted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EditorPlatformPay : BasePlatformPay
{
    public void Start()
    {
        base.Start();
    }

    public override void Pay(Goods goods)
    {
        if (goods.Id == 44)
        {
            Messenger.Broadcast(MessageDefine.BUY_NEW_BEE_GIFT_SUCCEED);
            return;
        }

        Player player = Player.Instance;

        // This starts as an empty dictionary rather than null, so the bonus dialog also opens for
        // CannonLevelUp goods, just with no entries.
        Dictionary<int, int> itemAmountDict = new Dictionary<int, int>();
        if (goods.ItemType != ItemType.CannonLevelUp)
        {
            itemAmountDict = player.GetPlayerDao().BuyGoods(player, goods);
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

        // Unlike PaySucc, the 55 to 57 case is a separate if. These goods can therefore also take
        // a branch of the chain below; a Gold-typed goods 55 would also close the gold shop.
        if (goods.Id == 55
            || goods.Id == 56
            || goods.Id == 57)
        {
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
        }
        // This chain starts with the 51 to 53 test, so those goods skip every type branch below.
        // Goods 64 and 86 both send the same close message.
        if (goods.Id == 51
            || goods.Id == 52
            || goods.Id == 53)
        {
            Messenger.Broadcast("RefreshText");
        }
        else if (goods.ItemType == ItemType.Diamond || goods.ItemType == ItemType.Gold)
        {
            Messenger.Broadcast("GoldShopCloseAll");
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
            player.CurCannonId = ResourcesMgr.Instance.GetItem(goods.ItemId).CannonId;
            Messenger.Broadcast("RefreshRoleShop");
        }
        else if (goods.Id == 44
            || goods.Id == 84)
        {
            Messenger.Broadcast("BuyGiftDialogClose");
        }
        else if (goods.ItemType == ItemType.Skill)
        {
            Item item = ResourcesMgr.Instance.GetItem(goods.ItemId);
            if (item.SkillId == 17)
            {
                Messenger.Broadcast("ReLife");
            }
        }
        else if (goods.Id == 64)
        {
            Messenger.Broadcast("StarGiftDialogClose");
        }
        else if (goods.Id == 63)
        {
            Messenger.Broadcast("LuckyGiftDialogClose");
        }
        else if (goods.Id == 85)
        {
            Messenger.Broadcast("RefreshRoleCell");
        }
        else if (goods.Id == 86)
        {
            Messenger.Broadcast("StarGiftDialogClose");
        }
        else if (goods.Id == 87)
        {
            Messenger.Broadcast(MessageDefine.BUY_FIRST_PAY_SUCCEED);
        }
        else if (goods.Id == 92
            || goods.Id == 93)
        {
            Messenger.Broadcast("RoleBundleDialogClose");
        }

        // The dialog opens only when the scene name equals mainscene in any letter case.
        if (GetBonusDialog() != null && Application.loadedLevelName.ToLower().Equals("mainscene"))
        {
            GetBonusDialog().Open(itemAmountDict);
        }
    }
}
