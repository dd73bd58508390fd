/*
 * Adds a confirm step before buying. Pay opens the confirm dialog while it is hidden, and forwards
 * to Android Pay only while it is showing.
 */
using UnityEngine;

public class DraraTixPlatformPay : AndroidPlatformPay
{
    public DraraTixPlatformPay() : base()
    {

    }

    public new void Start()
    {
        base.Start();
    }

    public override void Pay(Goods goods)
    {
        if (!confirmDialog.gameObject.activeSelf)
        {
            confirmDialog.Open(goods);
            return;
        }

        base.Pay(goods);
    }
}
