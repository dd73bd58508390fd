/*
 * Manages main-scene buttons. Start finds them by fixed paths, sets the role-shop and head sprites
 * to the player's current cannon, and subscribes to messages that show or hide the mail and
 * weekly-task buttons or refresh those sprites. OnDestroy removes the same four listeners. The
 * public Open methods open the gift dialog with type 2 or 3, or open the star reward dialog.
 */
using UnityEngine;

public class LocalButtonMgr : MonoBehaviour {
	private BuyGiftDialog buyGiftDialog;
	private GameObject luckyButtonObj;
	private GameObject starButtonObj;
	private GameObject roleShopButtonObj;
	private GameObject headSpriteObj;
	private GameObject messageButtonObj;

	private GameObject taskButtonObj;

	// Use this for initialization
	void Start (){
		roleShopButtonObj = transform.Find ("BRAnchor/RoleShopButton").gameObject;
		// The head sprite is found by a global scene path rather than under this transform, so it
		// must exist when Start runs.
		headSpriteObj = GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite");
		taskButtonObj = transform.Find("TLAnchor/WeekTasks").gameObject;
		messageButtonObj = transform.Find("BRAnchor/MessageButton").gameObject;
		buyGiftDialog = transform.Find("CenterAnchor/Shop/BuyGiftDialog").GetComponent<BuyGiftDialog>();

		UISprite roleShopSprite = roleShopButtonObj.GetComponentInChildren<UISprite> ();
		// Sprite names are "btn_cannon_" plus the cannon id, for example id 3 gives
		// "btn_cannon_3", so the atlas must hold that name.
		roleShopSprite.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;

		UISprite headSprite = headSpriteObj.GetComponentInChildren<UISprite> ();
		headSprite.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
	
		// This message carries the mail count handed to OnHeartBeatSuccess.
		Messenger<int>.AddListener("OnHeartBeatSuccess", OnHeartBeatSuccess); 
		Messenger.AddListener("ShowTaskButton", ShowTaskButton);
		Messenger.AddListener("HideTaskButton", HideTaskButton);
		Messenger.AddListener("RefreshHeadSprite", RefreshHeadSprite);
	}

	void OnDestroy () {
		// The empty catch swallows any exception from removing the int listener, so the three
		// removals below still run.
		try {
		Messenger<int>.RemoveListener("OnHeartBeatSuccess", OnHeartBeatSuccess); 
		} catch {}
		Messenger.RemoveListener("ShowTaskButton", ShowTaskButton);
		Messenger.RemoveListener("HideTaskButton", HideTaskButton);
		Messenger.RemoveListener("RefreshHeadSprite", RefreshHeadSprite);
	}

	void OnHeartBeatSuccess(int mailAmount) {
		// Any positive mail count shows the message button; zero or a negative count hides it.
		if(mailAmount > 0) {
			messageButtonObj.SetActive(true);
		} else {
			messageButtonObj.SetActive(false);
		}
	}
	

	// Update is called once per frame
	void Update () {
	
	}

	public void OpenMist() {
		OpenGiftDilog(3);
	}

	public void OpenOverFlowGiftDialog(){
		OpenGiftDilog(2);
	}

	private void OpenGiftDilog(int type){
		buyGiftDialog.Open(type);
	}

	public void OpenStarRewardDialog(){
		// The star dialog is looked up by path on each call rather than cached in Start.
		transform.Find("CenterAnchor/Shop/StarGiftDialog").GetComponent<StarGiftDialog>().Open();
	}

	
	
	public void ShowTaskButton() {
		taskButtonObj.gameObject.SetActive(true);
	}

	public void HideTaskButton() {
		taskButtonObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// Updates the role shop sprite and the head sprite set in Start.
	/// </summary>
	public void RefreshHeadSprite() {
		UISprite roleShopSprite = roleShopButtonObj.GetComponentInChildren<UISprite> ();
		roleShopSprite.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
		UISprite headSprite = headSpriteObj.GetComponentInChildren<UISprite> ();
		headSprite.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
	}
}
