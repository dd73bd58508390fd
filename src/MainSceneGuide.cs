/*
 * Drives the main-scene newbie tutorial as a state machine keyed on Player.Instance.GuideStep.
 * Awake resolves every guide object by its scene path and subscribes StepCheck and HideHandNgui to
 * the messenger. On first load it also rewinds or jumps GuideStep according to MaxStageId.
 * StepCheck performs the action for the current step, often advances GuideStep itself, and saves
 * the player. ClickTalking, GuideButton, NewbeeGift and outside "CheckGuideStep" broadcasts move
 * the step on and call StepCheck again. The pointing-hand helpers share _sprite and loop an iTween
 * swing animation on it.
 */
using UnityEngine;
using Debugger = MyDebug.Debug;

public class MainSceneGuide : MonoBehaviour
{
    private BossMovePath bossMovePath;
    private NewbeeGiftMgr newbeeGiftMgr;
    private UISprite tk2dHandSprite;
    private UISprite nguiHandSprite;
    private Transform talkingObj;
    private WeekTasksMgr weekTasksMgr;
    private Transform levelTipObj;           // 关卡tips引导面板
    private LevelChooseController levelChooseController;
    private UILabel talkingLabel;            // 对白文件
    private SkillButton skillButton1;        // 自动瞄准技能按钮
    private SkillButton skillButton2;
    private SkillButton skillButton3;
    private SkillButton skillButton4;

    private UIButton guideButton;            // 引导时的购买按钮

    private UIPanel preparePanel;
    private Transform playButtonTrans;
    private UIButton continueButton;         // 引导过程中需要点击继续按钮才能消失的对白
    private UISprite maskSprite;             // 剧情对白的遮罩图片
    private ParticleSystem levelButtonParticle;            // 添加按钮光效
    private GameObject maskBtnObj;           // Masking的隐藏当对话框打开时

    /// <summary>
    /// Guards Awake so the lookups, listener registration and step adjustments happen only once per
    /// instance.
    /// </summary>
    private bool isInited = false;
    /// <summary>
    /// Copy of Player.Instance.GuideStep taken at the start of each StepCheck. The switch reads
    /// this copy, while its cases may increment the player's own value.
    /// </summary>
    private int step = 1;                   // 引导的步数
    /// <summary>
    /// Hand sprite that the HandUp/HandDown/Pause loop animates. ShowHandSKill, ShowHandNgui or
    /// ShowHandTk2d set it before HandUp is first called.
    /// </summary>
    private UISprite _sprite;               // 每次传入的手指的SPRITE组建
    /// <summary>
    /// Skill button chosen by steps 8, 16 and 20. ShowHandSKill places the hand over it and
    /// GuideButton calls its buyButton, so GuideButton relies on one of those steps having run
    /// first.
    /// </summary>
    private SkillButton _skillButton;       // 每次传入的技能的SKULLBUTTON

    // Use this for initialization
    void Awake()
    {
        if (!isInited)
        {
            // Every reference is resolved by an absolute hierarchy path. If any of these objects
            // is renamed or moved, Find returns null and the chained .transform or GetComponent
            // call throws.
            bossMovePath = GameObject.Find("UIRoot/Camera/Panel/CenterAnchor/BossPanel").
                transform.Find("BossMovePath").GetComponent<BossMovePath>();
            newbeeGiftMgr = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor").
                transform.Find("NewbeeGift").GetComponent<NewbeeGiftMgr>();
            weekTasksMgr = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor").transform.Find("WeekTasks").GetComponent<WeekTasksMgr>();

            nguiHandSprite = GameObject.Find("/UIRoot").
                transform.Find("GuidePanel/Hand").GetComponent<UISprite>();
            tk2dHandSprite = GameObject.Find("/UIRoot/LevelChooseMap/LevelChooseController/Buttons").
                transform.Find("UI/Hand").GetComponent<UISprite>();

            talkingObj = GameObject.Find("/UIRoot").
                transform.Find("GuidePanel/Talking");
            levelTipObj = GameObject.Find("/UIRoot").
                transform.Find("GuidePanel/WeekTaskGuide");

            levelChooseController = GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController").GetComponent<LevelChooseController>();
            talkingLabel = GameObject.Find("/UIRoot").transform.
                Find("GuidePanel/Talking/BG/Label").GetComponent<UILabel>();
            skillButton1 = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.
                Find("PreparePanel/Body/ObjButtons/SkillButton1").GetComponent<SkillButton>();
            skillButton2 = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.
                Find("PreparePanel/Body/ObjButtons/SkillButton2").GetComponent<SkillButton>();
            skillButton3 = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.
                Find("PreparePanel/Body/ObjButtons/SkillButton3").GetComponent<SkillButton>();
            skillButton4 = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.
                Find("PreparePanel/Body/ObjButtons/SkillButton4").GetComponent<SkillButton>();    

            guideButton = GameObject.Find("/UIRoot").transform.
                Find("GuidePanel/GuideButton").GetComponent<UIButton>();
            preparePanel = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.
                Find("PreparePanel").GetComponent<UIPanel>();
            playButtonTrans = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.
                Find("PreparePanel/Body/PlayButton");
            continueButton = GameObject.Find("/UIRoot").transform.Find("GuidePanel/Talking/Button").
                GetComponent<UIButton>();
            maskSprite = GameObject.Find("/UIRoot").transform.Find("GuidePanel/Talking/MaskButton/Background").
                GetComponent<UISprite>();
            maskBtnObj = talkingObj.transform.Find("MaskButton").gameObject;
            levelButtonParticle = GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController").
                transform.Find("Buttons/VFX_scal_guanqia").GetComponent<ParticleSystem>();

            // Other scripts broadcast "CheckGuideStep" to re-run the current step. OnDestroy
            // removes both listeners so no callback reaches a destroyed component.
            Messenger.AddListener("CheckGuideStep", StepCheck);
            Messenger.AddListener("HideHandNgui", HideHandNgui);

            // 强制引导，新手刚开始创始人送礼包出现后的第一个情节
            if (Player.Instance.GuideStep == 1 && Player.Instance.MaxStageId == 0)
            {
                StepCheck();
            }

            // 如果玩家mapStage=0 且引导步骤为3,4
            if (Player.Instance.MaxStageId == 0)
            {
                // A player still on stage 0 who left during step 3 or 4 is sent back to step 2.
                // StepCheck then shows the level-button hand again and advances to 3.
                if (Player.Instance.GuideStep == 4 || Player.Instance.GuideStep == 3)
                {
                    Player.Instance.GuideStep = 2;
                    StepCheck();
                }
            }

            // Certain stage counts jump straight to a feature chapter: 4 goes to step 7 (skill
            // button 1), 12 to step 15 (skill button 3), 26 to step 19 (skill button 4). Anything
            // past 26 goes to step 23, which hits the default case, so StepCheck does nothing.
            // These branches only set the step; StepCheck runs later, on a broadcast or a click.
            if (Player.Instance.MaxStageId == 4)
            {
                Player.Instance.GuideStep = 7;
            }

            if (Player.Instance.MaxStageId == 12)
            {
                Debugger.Log("!!!!!!!!!@@~~~~~~~!!");
                Player.Instance.GuideStep = 15;
            }

            if (Player.Instance.MaxStageId == 26)
            {
                Player.Instance.GuideStep = 19;
            }

            if (Player.Instance.MaxStageId > 26)
            {
                Player.Instance.GuideStep = 23;
            }

            isInited = true;
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("CheckGuideStep", StepCheck);
        Messenger.RemoveListener("HideHandNgui", HideHandNgui);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// 引导的核心函数，每一步的引导工作在这里执行
    /// </summary>
    public void StepCheck()
    {
        // With fewer than 5 Live the guide is paused: no step runs and the player is not saved.
        if (Player.Instance.Live < 5)
        {
            return;
        }

        // The talking panel's mask button is shown only while MaskCamera is inactive. ClickTalking
        // repeats this check after its own StepCheck call.
        if (MaskCamera.IsActive())
        {
            maskBtnObj.SetActive(false);
        }
        else
        {
            maskBtnObj.SetActive(true);
        }

        step = Player.Instance.GuideStep;

        Debugger.Log(step + "~~~~~~~!!" + Player.Instance.MaxStageId);

        switch (step)
        {
            // Step 1 waits for the boss path to finish; 1.5 s later NewbeeGift adds 2, so 1
            // becomes 3 and step 3 runs.
            case 1:
                bossMovePath.AddOnFinished(() =>
                {
                    // Invoke and iTween's oncomplete find methods by their name strings, so these
                    // strings must match the method names exactly.
                    Invoke("NewbeeGift", 1.5f);
                });
                break;
            case 2:
                // Step 2 shows the hand over level button 1 after 0.25 s and advances to step 3.
                Invoke("ShowHandTk2d", 0.25f);
                if (Player.Instance.GuideStep == 2)
                {
                    Player.Instance.GuideStep += 1;
                }
                break;
            case 3:
                // Step 3 swaps the map hand for the hand beside the play button and advances to 4.
                HideHandTk2d();
                Invoke("ShowHandNgui", 0.25f);
                if (Player.Instance.GuideStep == 3)
                {
                    Player.Instance.GuideStep += 1;
                }
                break;
            case 4:
                // Step 4 opens the dialog centred and advances to 5. Step 5 runs on the next
                // StepCheck: it closes the dialog and opens the week task panel without advancing.
                talkingObj.gameObject.SetActive(true);
                talkingObj.gameObject.transform.localPosition = new Vector3(0, 0, 0);

                Player.Instance.GuideStep += 1;
                break;
            case 5:
                talkingObj.gameObject.SetActive(false);
                weekTasksMgr.Open();
                break;
            case 6:
                // Step 6 opens the level tip panel after 0.5 s and advances to 7. ContinueGame
                // closes that panel.
                Invoke("OpenLevelTip", 0.5f);
                Player.Instance.GuideStep += 1;
                break;
            case 7:
                // Steps 7, 15 and 19 show the dialog 300 units up with a feature prompt and then
                // wait. ClickTalking advances them to 8, 16 and 20.
                talkingObj.gameObject.SetActive(true);
                talkingObj.gameObject.transform.localPosition = new Vector3(0, 300, 0);
                talkingLabel.text = "想不想试试百发百中的感觉？使用瞄准镜还可以加快小球的发射速度哦！";
                break;
            case 8:
                talkingLabel.text = "本次使用免费，快去试试效果吧！";
                // Steps 8, 16 and 20 point the hand at skill button 1, 3 or 4, open the mask
                // camera and move guideButton to the same offset from that button, then hide the
                // continue button. The mask and guideButton share the offset, so change both
                // together. GuideButton then buys the skill and advances to 9, 17 or 21.
                _skillButton = skillButton1;
                Invoke("ShowHandSKill", 0.25f);

                 MaskCamera.ShowMaskAt(skillButton1.gameObject.transform.localPosition + new Vector3(-175f, -25f, 0f));
                guideButton.gameObject.SetActive(true);
                guideButton.gameObject.transform.localPosition = skillButton1.gameObject.transform.localPosition + new Vector3(-175f, -25f, 0f);
                maskSprite.spriteName = "透明";
                continueButton.gameObject.SetActive(false);

                break;
            case 9:
                // Steps 9, 13, 17 and 21 show the play-button hand and advance. Steps 10, 14, 18
                // and 22 hide it without advancing.
                ShowHandNgui();
                Player.Instance.GuideStep += 1;
                break;
            case 10:
                HideHandNgui();
                break;
            case 11:
                
                break;
            case 12:
                break;
            case 13:
                ShowHandNgui();
                Player.Instance.GuideStep += 1;
                break;
            case 14:
                HideHandNgui();
                break;
            case 15:
                talkingObj.gameObject.SetActive(true);
                talkingObj.gameObject.transform.localPosition = new Vector3(0, 300, 0);
                talkingLabel.text = "限时关卡难以通关，可以选择购买时间哦~";
                
                break;
            case 16:
                talkingLabel.text = "本次使用免费，快去试试效果吧！";
                _skillButton = skillButton3;
                Invoke("ShowHandSKill", 0.25f);

                MaskCamera.ShowMaskAt(skillButton3.gameObject.transform.localPosition + new Vector3(-153f, -26f, 0f));
                guideButton.gameObject.SetActive(true);
                guideButton.gameObject.transform.localPosition = skillButton3.gameObject.transform.localPosition + new Vector3(-153f, -26f, 0f);
                maskSprite.spriteName = "透明";
                continueButton.gameObject.SetActive(false);   

                break;
            case 17:
                ShowHandNgui();
                Player.Instance.GuideStep += 1;
                break;
            case 18:
                HideHandNgui();
                break;
            case 19:
                talkingObj.gameObject.SetActive(true);
                talkingObj.gameObject.transform.localPosition = new Vector3(0, 300, 0);
                talkingLabel.text = "积分不够怎么办呢？购买积分加成吧！";
                break;
            case 20:
                talkingLabel.text = "本次使用免费，快去试试效果吧！";
                _skillButton = skillButton4;
                Invoke("ShowHandSKill", 0.25f);

                MaskCamera.ShowMaskAt(skillButton4.gameObject.transform.localPosition + new Vector3(-132f, -23f, 0f));
                guideButton.gameObject.SetActive(true);
                guideButton.gameObject.transform.localPosition = skillButton4.gameObject.transform.localPosition + new Vector3(-132f, -23f, 0f);
                maskSprite.spriteName = "透明";
                continueButton.gameObject.SetActive(false);

                break;
            case 21:
                ShowHandNgui();
                Player.Instance.GuideStep += 1;
                break;
            case 22:
                HideHandNgui();
                break;
            default:
                break;
        }
        // The player is saved after every step that passed the Live check, including steps that
        // changed nothing.
        Player.Instance.GetPlayerDao().SaveData(Player.Instance);
    }
    
    // 新手送礼
    private void NewbeeGift()
    {
        // Runs only if the gift hasn't been received. It jumps from step 1 to 3, skipping step 2,
        // and the broadcast re-enters StepCheck through the listener.
        if (!Player.Instance.HasReceivedNewbeeGift)
        {
            Player.Instance.GuideStep += 1;
            Player.Instance.GuideStep += 1;
            Messenger.Broadcast("CheckGuideStep");
        }
    }

    // 打开周任务面板
    private void OpenLevelTip()
    {
        levelTipObj.gameObject.SetActive(true);
    }

    // 显示技能手指
    private void ShowHandSKill()
    {
        nguiHandSprite.gameObject.SetActive(true);
        // The hand is placed slightly left of and below the skill button, in world units.
        nguiHandSprite.gameObject.transform.position = _skillButton.gameObject.transform.position + new Vector3(-0.15f, -0.3f, 0);
        _sprite = nguiHandSprite;
        HandUp();
    }

    /// <summary>
    /// 显示地图外NGUI界面的小手
    /// </summary>
    private void ShowHandNgui()
    {
        // Skipped when the hand is already visible, so repeated calls don't start a second
        // animation chain on the same sprite.
        if (!nguiHandSprite.gameObject.activeSelf)
        {
            nguiHandSprite.gameObject.SetActive(true);
            nguiHandSprite.gameObject.transform.position = playButtonTrans.position + new Vector3(0.25f, 0.1f, 0);
            // After step 6 the hand sits lower beside the play button: a y offset of -0.05 instead
            // of 0.1.
            if (Player.Instance.GuideStep > 6)
            {
                nguiHandSprite.gameObject.transform.position = playButtonTrans.position + new Vector3(0.25f, -0.05f, 0);
            }
            _sprite = nguiHandSprite;
            HandUp();
        }
    }

    /// <summary>
    /// 显示地图内TK2D界面的小手
    /// </summary>
    private void ShowHandTk2d()
    {
        if (!tk2dHandSprite.gameObject.activeSelf)
        {
            // Level button 1 is looked up on every call. The hand is placed 100 world units to its
            // right, and its scale is reset to one.
            Transform levelButton1Trans = GameObject.Find("/UIRoot/LevelChooseMap/LevelChooseController/Buttons").
                transform.Find("LevelButton1");
            tk2dHandSprite.gameObject.SetActive(true);
            tk2dHandSprite.gameObject.transform.position = levelButton1Trans.position + new Vector3(100, 0, 0);
            tk2dHandSprite.gameObject.transform.localScale = Vector3.one;
            _sprite = tk2dHandSprite;
            HandUp();
        }
    }

    // 动画HAND向右甩
    private void HandUp()
    {
        // HandUp (0.7 s to -20°), HandDown (0.2 s to +20°) and Pause (0.8 s wait) chain into a
        // repeating 1.7 s cycle. iTween calls the next phase by name on this GameObject, and the
        // sprite name switches between two frames at each phase.
        _sprite.spriteName = "ShouZhi0";
        iTween.RotateTo(_sprite.gameObject, iTween.Hash("z", -20f, 
            "time", 0.7f, 
            "oncomplete", "HandDown", 
            "oncompletetarget", this.gameObject));
    }

    // 动画HAND向左甩
    private void HandDown()
    {
        _sprite.spriteName = "ShouZhi1";

        iTween.RotateTo(_sprite.gameObject, iTween.Hash("z", 20f, 
            "time", 0.2f, 
            "oncomplete", "Pause", 
            "oncompletetarget", this.gameObject));
    }

    // 暂停0.8秒后继续手的动画
    private void Pause()
    {
        Invoke("HandUp", 0.8f);
    }

    // 隐藏地图内的手
    public void HideHandTk2d()
    {
        tk2dHandSprite.gameObject.SetActive(false);
    }

    // 隐藏地图外的手
    public void HideHandNgui()
    {
        // Also reached through the "HideHandNgui" message.
        nguiHandSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// 单击对白后，跳到下一步
    /// 包括可以进行下一步的所有此类情况全都在这里全都写
    /// </summary>
    public void ClickTalking()
    {
        // Only the waiting steps 7, 11, 15 and 19 advance on a click; at any other step the click
        // just re-runs the current step. No increment lands on a later checked value (7→8, 11→12,
        // 15→16, 19→20), so at most one of these checks fires.
        if (Player.Instance.GuideStep == 7)
        {
            Player.Instance.GuideStep += 1;
        }
        if (Player.Instance.GuideStep == 11)
        {
            Player.Instance.GuideStep += 1;
        }
        if (Player.Instance.GuideStep == 15)
        {
            Player.Instance.GuideStep += 1;
        }
        if (Player.Instance.GuideStep == 19)
        {
            Player.Instance.GuideStep += 1;
        }

        StepCheck();

        // Repeated after StepCheck because steps 8, 16 and 20 turn the mask camera on inside that
        // call.
        if (MaskCamera.IsActive())
        {
            maskBtnObj.SetActive(false);
        }
        else
        {
            maskBtnObj.SetActive(true);
        }
    }

    // 继续游戏按钮
    public void ContinueGame()
    {
        levelTipObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 引导过程中当需要购买道具时，由引导按钮执行购买操作增加下一步
    /// </summary>
    public void GuideButton()
    {
        // Used at steps 8, 16 and 20. It closes the guide button, dialog and mask, advances the
        // step, buys the skill held in _skillButton, then runs the new step, which shows the
        // play-button hand.
        Debugger.Log("GuideButton");
        guideButton.gameObject.SetActive(false);
        talkingObj.gameObject.SetActive(false);
        MaskCamera.DisMask();
        Player.Instance.GuideStep += 1;
        HideHandNgui();
        _skillButton.buyButton();
        StepCheck();
    }
    
}
