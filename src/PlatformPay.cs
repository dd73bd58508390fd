/*
 * Base class for payment components. One instance, registered through SetPlatformPay, is reachable
 * as INSTANCE (null until set) and receives Pay calls and result callbacks.
 */
using UnityEngine;

public abstract class PlatformPay : MonoBehaviour
{
    private static PlatformPay instance;

    public static void SetPlatformPay(PlatformPay platformPay)
    {
        instance = platformPay;
    }

    public static PlatformPay INSTANCE
    {
        get { return instance; }
    }

    public abstract void Pay(Goods goods);

    public abstract void PaySucc(string payCode);
    public abstract void PayFail(string payCode);
    public abstract void PayCancel(string payCode);
}
