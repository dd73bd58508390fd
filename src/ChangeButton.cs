/*
 * Lets the player reopen the platform and device choice. Start caches four buttons found under one
 * fixed UI path, and OnClick shows and places the two choice buttons while hiding the change and
 * start buttons. Start must run before OnClick, or the fields are still null.
 */
using UnityEngine;

public class ChangeButton : MonoBehaviour {
    private GameObject platformBtnObj;
    private GameObject deviceBtnObj;
    private GameObject changeBtnObj;
    private GameObject startBtnObj;

    private Vector3 platformBtnPosition = new Vector3(0f, -278f ,0f);    //设置平台选择按钮的坐标
    private Vector3 deviceBtnPosition = new Vector3(0f, -408f, 0f);    //设置设备选择按钮的坐标

	// Use this for initialization
	void Start () {
        // GameObject.Find returns null if this path is missing, so the .transform access throws.
        Transform buttons = GameObject.Find("UI Root (2D)/Camera/Panel/CenterAnchor/Buttons").transform;

        platformBtnObj = buttons.Find("PlatformButton").gameObject;
        deviceBtnObj = buttons.Find("DeviceButton").gameObject;
        changeBtnObj = buttons.Find("ChangeButton").gameObject;
        startBtnObj = buttons.Find("StarButton").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 点击按钮，重新选择设备和平台
    /// </summary>
    public void OnClick()
    {
        platformBtnObj.SetActive(true);     //让按钮出现
        platformBtnObj.transform.localPosition = platformBtnPosition;
        deviceBtnObj.SetActive(true);   
        deviceBtnObj.transform.localPosition = deviceBtnPosition;
        // Both stay hidden until other code shows them again.
        changeBtnObj.SetActive(false);
        startBtnObj.SetActive(false);
    }
}
