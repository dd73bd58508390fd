using UnityEngine;

public class PayScript : MonoBehaviour
{
    private static bool isStarted = false;

    // Use this for initialization
    void Start()
    {
        if (!isStarted)
        {
            PlatformPay pay = null;

            pay = gameObject.AddComponent<AndroidPlatformPay>();
            PlatformPay.SetPlatformPay(pay);

            DontDestroyOnLoad(gameObject);
            isStarted = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
