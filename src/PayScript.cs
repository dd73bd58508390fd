/*
 * The first copy adds an AndroidPlatformPay to its own object, registers it as the global
 * PlatformPay and persists across scenes. Later copies destroy themselves.
 */
using UnityEngine;

public class PayScript : MonoBehaviour
{
    private static bool isStarted = false;

    // Use this for initialization
    void Start()
    {
        if (!isStarted)
        {
            PlatformPay.SetPlatformPay(gameObject.AddComponent<AndroidPlatformPay>());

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
