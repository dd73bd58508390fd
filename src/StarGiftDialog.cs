/*
 * Shows a fixed gift pack, goods 86: its items, their counts and its price. The Buy button sends
 * it to PlatformPay. Open and Close wrap the base dialog, registering the dialog with
 * LevelChooseController and BaseDialogMgr and then removing it again. A StarGiftDialogClose
 * message closes the dialog and refreshes the main-scene buttons.
 */
using UnityEngine;

public class StarGiftDialog : BaseDialog
{
    public UISprite itemSprite1;
    public UISprite itemSprite2;
    public UISprite itemSprite3;
    public UISprite itemSprite4;
    public UILabel itemLabel1;
    public UILabel itemLabel2;
    public UILabel itemLabel3;
    public UILabel itemLabel4;
    public UILabel newPriceLabel;
    public GameObject ShopBtn;
    public UISprite closeBtnSprite;

    Goods goods;
    bool isInit;
    /// <summary>
    /// Open calls this directly when Unity has not run it yet, and isInit keeps the setup from
    /// running twice.
    /// </summary>
    void Start()
    {
        if (!isInit)
        {
            Body = transform.Find("Body").gameObject;
            CloseButton = transform.Find("Close").gameObject;
            UISprite bgSprite = transform.FindChild("Body/Background").GetComponent<UISprite>();
            bgSprite.SetDimensions(539, 500);
            bgSprite.transform.localPosition = new Vector3(0, 80, 0);
            goods = ResourcesMgr.Instance.GetGoods(86);
            var itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);
            int i = 0;
            // The entry order of ItemDic fills slots 1 to 4. The switch has no case for index 0 or
            // for anything above 3, so those entries use slot 1.
            foreach (var valuePair in itemGift.ItemDic)
            {
                UISprite itemSprite = itemSprite1;
                UILabel itemLabel = itemLabel1;
                switch (i)
                {
                    case 1:
                        itemSprite = itemSprite2;
                        itemLabel = itemLabel2;
                        break;
                    case 2:
                        itemSprite = itemSprite3;
                        itemLabel = itemLabel3;
                        break;
                    case 3:
                        itemSprite = itemSprite4;
                        itemLabel = itemLabel4;
                        break;
                }
                itemSprite.spriteName = valuePair.Key.Img;
                itemLabel.text = "x" + valuePair.Value;

                // 图片还原原始宽高
                UISpriteData settings = itemSprite.atlas.GetSprite(valuePair.Key.Img);
                // If the atlas has no data for the sprite, it keeps its size. The index still
                // advances, so the next item goes to the next slot.
                if (settings == null)
                {
                    i++;
                    continue;
                }
                // Adjust the width and height
                itemSprite.width = settings.width;
                itemSprite.height = settings.height;

                i++;
            }
            newPriceLabel.text = goods.Price + " 元";
            Messenger.AddListener("StarGiftDialogClose", CloseAndHideButton);
            isInit = true;
        }
    }
    private void OnDestroy()
    {
        Messenger.RemoveListener("StarGiftDialogClose", CloseAndHideButton);
    }
    /// <summary>
    /// This hides the base Open so that setup and registration happen before the base dialog opens.
    /// </summary>
    public void Open()
    {
        if (!isInit)
        {
            Start();
        }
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
    /// <summary>
    /// This is the StarGiftDialogClose handler. It closes the dialog, then refreshes the main-scene
    /// buttons.
    /// </summary>
    public void CloseAndHideButton()
    {
        Close();
        MainScenesBtnsMgr.Instance.RefreshButtons();
    }
}
