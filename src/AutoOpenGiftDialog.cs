/*
 * Builds a purchase dialog for one of two gift goods picked at random. It fills up to three item
 * slots from the gift's contents and shows the price. Open runs this setup, then registers the
 * dialog with LevelChooseController and the base dialog manager; Close undoes both registrations
 * using the same ToString key. Buy hands the chosen goods to platform payment, and a
 * BUY_AUTO_OPEN_GIFT_SUCCEED message closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoOpenGiftDialog : BaseDialog
{
    public UILabel nameLabel;
    public UISprite itemSprite1;
    public UISprite itemSprite2;
    public UISprite itemSprite3;
    public UILabel itemLabel1;
    public UILabel itemLabel2;
    public UILabel itemLabel3;
    public GameObject item3;
    public UILabel newPriceLabel;

    private Goods goods;

    private void Init()
    {
        // Unity's integer Random.Range excludes the upper bound, so id is 55 or 56, never 57.
        int id = Random.Range(55, 57);
        goods = ResourcesMgr.Instance.GetGoods(id);
        nameLabel.text = goods.Name;
        ItemGift itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);

        // Only the third slot is hidden, and only for two-item gifts; with three items every slot
        // stays visible.
        if (itemGift.ItemDic.Count == 2)
        {
            item3.SetActive(false);
        }

        int i = 0;
        foreach (KeyValuePair<Item, int> valuePair in itemGift.ItemDic)
        {
            UISprite sprite = itemSprite1;
            UILabel label = itemLabel1;
            switch (i)
            {
                case 0:
                    sprite = itemSprite1;
                    label = itemLabel1;
                    break;
                case 1:
                    sprite = itemSprite2;
                    label = itemLabel2;
                    break;
                case 2:
                    sprite = itemSprite3;
                    label = itemLabel3;
                    break;
                default:
                    break;
            }
            sprite.spriteName = valuePair.Key.Img;
            label.text = "x" + valuePair.Value;
            // The sprite takes its native size from the atlas entry. When the atlas has no sprite
            // by that name, the name is still set and the size is left unchanged. i still
            // advances, so the next item goes to the next slot.
            UISpriteData data = sprite.atlas.GetSprite(valuePair.Key.Img);
            if (data == null)
            {
                i++;
                continue;
            }

            sprite.width = data.width;
            sprite.height = data.height;
            i++;
        }

        newPriceLabel.text = goods.Price + " 元";
        Messenger.AddListener(MessageDefine.BUY_AUTO_OPEN_GIFT_SUCCEED, Close);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MessageDefine.BUY_AUTO_OPEN_GIFT_SUCCEED, Close);
    }

    public void Open()
    {
        
        
        Init();

        LevelChooseController.PutForbitDic(this.ToString(), 1);

        

        base.Open();

        PutToBaseDialogMgr();
    }

    public void Buy()
    {
        PlatformPay.INSTANCE.Pay(goods);
    }

    public void Close()
    {
        LevelChooseController.RemoveForbitDic(this.ToString());
        
        base.Close();

        RemoveFromBaseDialogMgr();
    }
}
