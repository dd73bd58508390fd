/*
 * Main-scene controller. Awake initialises UIManager. Start resets the time scale, reloads tk2d
 * sprites, starts the background music, subscribes to "ShowDialog" to open the shared dialog with
 * a message, and enables the gold shop and warning dialog. Escape exits through the Android
 * activity.
 */
using System.Collections.Generic;
using UnityEngine;

// 单机模式的Main场景逻辑
public class MainSceneScript : MonoBehaviour
{
    public MainModuleScript mainModuleScript;

    /// <summary>
    /// Set through the static OpenStartModule, so a value can be stored without an instance of this
    /// component.
    /// </summary>
    static Module startModule;
    static object startModuleParam;

    GameObject friendObj;
    private Protocol protocol;
    public Dialog dialog;
    public Load load;

	public AutoOpenGiftDialog autogift;

    /// <summary>
    /// Stack of open modules. CloseCurModule closes the top entry without removing it.
    /// OpenLastModule pops the top and reopens and refreshes the one beneath, so it needs at least
    /// two entries or Peek throws InvalidOperationException.
    /// </summary>
    Stack<BaseModuleScript> statck = new Stack<BaseModuleScript>();
    

    void Awake()
    {
        UIManager.Instance.Init();
    }

    void Start()
    {
        // Time.timeScale is static and survives scene loads, so it is set back to 1 here.
        Time.timeScale = 1f;
        LevelMgr.Instance.ReloadTk2dSprite();
        Player player = Player.Instance;

        SoundMgr.Instance.LoadMusic("主界面背景音");
        SoundMgr.Instance.PlaySound("主界面背景音", true);

        Messenger<string>.AddListener("ShowDialog", OnShowDialog);

        transform.Find("CenterAnchor/Shop/GoldShop").gameObject.SetActive(true);

        // 因为可以强制退出游戏，所以要新手保护中，在Mainscene中也要让其判断是否要
        GameObject warnDialogObj = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor").transform.
        Find("WarnDialog").gameObject;
        warnDialogObj.SetActive(true);

		DynamicButtonMgr.Instance.Init();
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("ShowDialog", OnShowDialog);
    }

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowQuitDailog();
        }

		if (Input.GetKeyDown(KeyCode.A))
		{
		}
    }


    public void ShowFriend()
    {
    }

    void OnShowDialog(string str)
    {
        dialog.Open(str, null);
    }

    // 退出游戏对话框
    void ShowQuitDailog()
    {
        //退出到桌面
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Calls a method named Exit on the current Android activity through AndroidJavaObject.
        // This works only on Android, where UnityPlayer.currentActivity exists.
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Exit");
    }

    public void OpenModule(Module module, object param)
    {
    }

    public static void OpenStartModule(Module module, object param)
    {
        startModule = module;
        startModuleParam = param;
    }

    void CloseCurModule()
    {
        statck.Peek().Close();
    }

    void OpenLastModule()
    {
        statck.Pop();
        statck.Peek().Open();
        statck.Peek().Refresh();
    }

    void OnEnable()
    {

    }

    public void CloseFunction()
    {
        dialog.OpenSingle("该功能暂未开放，敬请期待！", null);
    }

	public void OpenEndless()
	{
		// 点击直接进入无尽模式
		LevelMgr.Instance.CurChapter = -1;
		// Chapter -1 is set before loading level "-1"; together they select the endless mode.
		LevelMgr.Instance.LoadLevelByLoading("-1");
	}
}
