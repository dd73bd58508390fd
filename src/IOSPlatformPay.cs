/*
 * iOS payment component. Its success, failure and cancel handling come from BasePlatformPay.
 */
using UnityEngine;
public class IOSPlatformPay : BasePlatformPay
{
    public override void Pay(Goods goods)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }

    }
}
