/*
 * Drives the main-scene hint visuals: the all-stars shine, the turntable blink, and the red points
 * for stars, turntable, week tasks and daily login. Other code writes IsStarsEnough,
 * IsTurntableFree, TaskId and TaskStatus. Init must run before the loop, because it finds the
 * sprites, loads the week task list, subscribes to messages and starts Schedule. Schedule then
 * re-applies those values about once a second. The daily-login point and closing the week-task
 * point change only through messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicButtonMgr : MonoBehaviour {
	//动态按钮状态
	private UISprite shineSpirte;
	private UISprite turntableOff;
	private UISprite weekTasksBg;
	private UISprite weekTasksArrow;

	//脚本
	private TurntableMgr turntableMgr;
	private WeekTasksMgr weekTaskMgr;
	private StarsBonusMgr starsBonusMgr;
	private DailyLoginMgr dailyLoginMgr;

	private static DynamicButtonMgr instance;
	private bool isStarsEnough;
	private bool isTurntableFree;
	private bool istaskFinished;
	private int taskId;
	private int taskStatus;

	private UISprite allStarRedPointSprite;
	private UISprite turntableRedPointSprite;
	private UISprite weekTaskRedPointSprite;
	private UISprite dailyLoginRedPointSprite;

	private WeekTasks _weekTasks;
	private List<WeekTasks> weekTasksList = new List<WeekTasks>();
	private Vector3 _position;
	
	private static readonly object locker = new object();
	
	/// <summary>
	/// The first access creates a new GameObject named DynamicButtonMgr that carries this
	/// component. The second null check inside the lock stops two concurrent first calls from each
	/// creating one.
	/// </summary>
	public static DynamicButtonMgr Instance {
		get {
			if (instance == null) {
				lock(locker) {
					if (instance == null) {
						instance = CreateSingleton();
					}
				}
			}
			return instance;
		}
	}
	
	private static DynamicButtonMgr CreateSingleton() {
		GameObject singleton = new GameObject();
		singleton.name = "DynamicButtonMgr";
		return singleton.AddComponent<DynamicButtonMgr>();
	}

	/// <summary>
	/// Each pass waits one second and then starts a fresh copy of itself, so the loop keeps running
	/// in any scene. The checks run only while LevelToLoad is "mainscene", ignoring case.
	/// </summary>
	IEnumerator Schedule () {
		yield return new WaitForSeconds(1.0f);
		if(LevelMgr.Instance.LevelToLoad.ToLower().Equals("mainscene")){
			// The stars bonus panel is set up only while it is inactive.
			if(starsBonusMgr.gameObject.activeSelf == false) {
				starsBonusMgr.SetUp();
			}
			turntableMgr.IsFree();
			StarsJudge();
			TurntableJudge();
			WeekTasksJudge();
			StartCoroutine(Schedule());
		}else{
			StartCoroutine(Schedule());
		}
	}

	void ShowDailyLoginRedPoint() {
		dailyLoginRedPointSprite.gameObject.SetActive(true);
	}

	void CloseDailyLoginRedPoint() {
		dailyLoginRedPointSprite.gameObject.SetActive(false);
	}
	private void CloseWeekTaskRedPoint(){
		weekTaskRedPointSprite.gameObject.SetActive(false);
	}
	private void StarsJudge(){
		if(isStarsEnough){
			shineSpirte.gameObject.SetActive(true);
			allStarRedPointSprite.gameObject.SetActive(true);
		}else{
			shineSpirte.gameObject.SetActive(false);
			allStarRedPointSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// When the turntable is free, the on/off images alternate every 0.25 seconds through two
	/// Invokes that cancel each other's pending call; when it is not, both are cancelled.
	/// </summary>
	private void TurntableJudge(){
		// This is reached on every Schedule pass while free, so the blink is restarted from the
		// off image each second.
		if(isTurntableFree){
			TurntableButtonAnim();
			turntableRedPointSprite.gameObject.SetActive(true);
		}else{
			CancelInvoke("TurntableButtonAnim");
			CancelInvoke("TurntableButtonAnimOff");
			turntableOff.gameObject.SetActive(false);
			turntableRedPointSprite.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Only task ids 1 to 7 are judged, and the last list entry with a matching Id becomes
	/// _weekTasks. The point shows only for status 2 when the stage is done. For a stage id above
	/// 10000 that means a boss record with at least one star; otherwise the id must be at most
	/// MaxStageId. For example, StageId 12 with MaxStageId 15 shows it, and with 10 it doesn't.
	/// </summary>
	private void WeekTasksJudge(){
		// Resetting first makes any id outside 1 to 7 hide the point.
		istaskFinished = false;
		if(taskId > 0 && taskId < 8){
			foreach(WeekTasks _weekTask in weekTasksList){
				if(_weekTask.Id == taskId){
					_weekTasks = _weekTask;
				}
			}
			if(taskStatus == 2){//可领取
				if(_weekTasks.StageId >10000){
					if(Player.Instance.GetPlayerBossStage(_weekTasks.StageId) != null && Player.Instance.GetPlayerBossStage(_weekTasks.StageId).Star>0){
						istaskFinished = true;
					}else{
						istaskFinished = false;
					}
				}else{
					if(_weekTasks.StageId > Player.Instance.MaxStageId){
						istaskFinished = false;
					}else{
						istaskFinished = true;
					}
				}
			}else{
				istaskFinished = false;
			}
		}
		if(istaskFinished){
			weekTaskRedPointSprite.gameObject.SetActive(true);
		}else{
			weekTaskRedPointSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each half cancels its partner's pending Invoke before queueing it again, so repeated starts
	/// don't pile up that call.
	/// </summary>
	private void TurntableButtonAnim(){
		turntableOff.gameObject.SetActive(true);
		CancelInvoke("TurntableButtonAnimOff");
		Invoke("TurntableButtonAnimOff", 0.25f);
	}
	
	private void TurntableButtonAnimOff(){
		turntableOff.gameObject.SetActive(false);
		CancelInvoke("TurntableButtonAnim");
		Invoke("TurntableButtonAnim", 0.25f);
	}

	/// <summary>
	/// A nested tween chain. The arrow rises 18 units over 0.5 s, holds 0.15 s and returns over 0.5
	/// s. It then squashes to (1.15, 0.85, 0.6) over 0.15 s, holds 0.15 s and restores over 0.15 s.
	/// The innermost callback invokes the method again, so it loops.
	/// </summary>
	private void WeekTasksButtonAnim(){
		Vector3 scaleFrom = Vector3.one;
		Vector3 scaleTo = new Vector3(1.15f, 0.85f, 0.6f);
		float time1 =0.15f;
		float time2 =0.5f;
		float time3 = 0.15f;
		float time4 = 0.15f;

		Vector3 positionFrom = weekTasksArrow.gameObject.transform.localPosition;
		//向上偏移
		Vector3 positionTo = new Vector3(positionFrom.x, positionFrom.y + 18, positionFrom.z);

		TweenUtil.AddTweenPosition(weekTasksArrow.gameObject, positionFrom, positionTo, time2, delegate() {
			// From and to are the same position, so this step only holds the arrow in place for
			// time4.
			TweenUtil.AddTweenPosition(weekTasksArrow.gameObject, positionTo, positionTo, time4, delegate() {

				TweenUtil.AddTweenPosition(weekTasksArrow.gameObject, positionTo, positionFrom, time2, delegate() {
					TweenUtil.AddTweenScale(weekTasksArrow.gameObject, scaleFrom, scaleTo, time1, delegate() {
						TweenUtil.AddTweenScale(weekTasksArrow.gameObject, scaleTo, scaleTo, time3, delegate() {
							TweenUtil.AddTweenScale(weekTasksArrow.gameObject, scaleTo, scaleFrom, time1, delegate() {
								Invoke("WeekTasksButtonAnim", 0.0f);
							});
						});
					});
				});
			});
		});
	}

	/// <summary>
	/// Every lookup starts at a fixed UIRoot path, so this has to run after that UI exists; a
	/// missing node throws here.
	/// </summary>
	public void Init() {
		starsBonusMgr = GameObject.Find("UIRoot/Camera/Panel/CenterAnchor").transform.Find("StarsBonus").GetComponent<StarsBonusMgr>();
		turntableMgr = GameObject.Find("UIRoot/Camera/Panel/CenterAnchor").transform.Find("Turntable").GetComponent<TurntableMgr>();
		shineSpirte = GameObject.Find("UIRoot/Camera/Panel/TLAnchor").transform.Find("AllStars/Shine").GetComponent<UISprite>();
		turntableOff = GameObject.Find("UIRoot/Camera/Panel/BRAnchor").transform.Find("LuckyTurntable/turntableOff").GetComponent<UISprite>();
		weekTasksArrow = GameObject.Find("UIRoot/Camera/Panel/TLAnchor").transform.Find("WeekTasks/Bg/Arrow").GetComponent<UISprite>();
		allStarRedPointSprite = GameObject.Find("UIRoot/Camera/Panel/TLAnchor").transform.Find("AllStars/RedPoint").GetComponent<UISprite>();
		turntableRedPointSprite = GameObject.Find("UIRoot/Camera/Panel/BRAnchor").transform.Find("LuckyTurntable/RedPoint").GetComponent<UISprite>();
		weekTaskRedPointSprite = GameObject.Find("UIRoot/Camera/Panel/TLAnchor").transform.Find("WeekTasks/NewPoint").GetComponent<UISprite>();
		dailyLoginRedPointSprite = GameObject.Find("UIRoot/Camera/Panel/BRAnchor").transform.Find("DailyLogin/RedPoint").GetComponent<UISprite>();
		_position = weekTasksArrow.transform.position;
		weekTasksList = ResourcesMgr.Instance.WeekTasksList;
		// OnDestroy removes these same three handlers.
		Messenger.AddListener("ShowDailyLoginRedPoint", ShowDailyLoginRedPoint);
		Messenger.AddListener("CloseDailyLoginRedPoint", CloseDailyLoginRedPoint);
		Messenger.AddListener("CloseWeekTaskRedPoint", CloseWeekTaskRedPoint);
		StartCoroutine(Schedule());
	}

	void OnDestroy() {
		// Any exception from removal is swallowed so destruction still completes.
		try {
			Messenger.RemoveListener("ShowDailyLoginRedPoint", ShowDailyLoginRedPoint);
			Messenger.RemoveListener("CloseDailyLoginRedPoint", CloseDailyLoginRedPoint);
			Messenger.RemoveListener("CloseWeekTaskRedPoint", CloseWeekTaskRedPoint);
		}catch{}
	}


	// Use this for initialization
	void  Start () {
	}
	
	// Update is called once per frame
	void  Update () {
		if(Application.loadedLevelName.ToLower().Equals("mainscene")){//在主场景
		}
	}

	public bool IsStarsEnough {
		get {
			return isStarsEnough;
		}
		set{
			isStarsEnough = value;
		}
	}
	
	public bool IsTurntableFree {
		get {
			return isTurntableFree;
		}
		set{
			isTurntableFree = value;
		}
	}

	/// <summary>
	/// TaskId and TaskStatus together choose the week task that WeekTasksJudge checks. Like the
	/// other flags, they are only read on Schedule's next pass.
	/// </summary>
	public int TaskId {
		get {
			return taskId;
		}
		set{
			taskId = value;
		}
	}

	public int TaskStatus {
		get {
			return taskStatus;
		}
		set{
			taskStatus = value;
		}
	}
}
