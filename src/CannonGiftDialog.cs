/*
 * Shows goods entry 85, fetched from ResourcesMgr when the object is created, and passes it to
 * PlatformPay on Buy. Open fills the price label once and registers the dialog with the dialog
 * manager and LevelChooseController under its ToString name. Close undoes both and hides the
 * object.
 */
using UnityEngine;

public class CannonGiftDialog : BaseDialog
{
    private bool isInited = false;
    public UILabel priceLabel;
    private Goods goods = ResourcesMgr.Instance.GetGoods(85);

    public CannonGiftDialog()
    {

    }
    void Start()
    {
        if (!isInited)
        {
            isInited = true;
            priceLabel.text = "现价:￥"+goods.Price;
        }
    }
    void Update()
    {

    }

    public void Open()
    {
        if (!isInited)
        {
            Start();
        }
        base.Open();
        LevelChooseController.PutForbitDic(this.ToString(), 1);
        PutToBaseDialogMgr();
    }

    public void Close()
    {
        base.Close();
        RemoveFromBaseDialogMgr();
        LevelChooseController.RemoveForbitDic(this.ToString());
        gameObject.SetActive(false);

    }


    public void Buy()
    {
        PlatformPay.INSTANCE.Pay(goods);
    }
}
