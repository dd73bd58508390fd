/*
 * The main module screen. Open and Close toggle this object together with mainModuleFrame, and
 * OpenAddFriend opens the add-friend panel. On start, the sport-friend tab is drawn as chosen and
 * the player-friend tab as not chosen, matching the default friendMode.
 */
using UnityEngine;

public class MainModuleScript : BaseModuleScript {
	public GameObject mainModuleFrame;
	public UIPanel mainFramePanel;
	public FriendModeButtonScript sportFriendModeButton;
	public FriendModeButtonScript playerFriendModeButton;
	public AddFriendScript addFriendScript;

	public FriendMode friendMode = FriendMode.SportFriend;

	// Use this for initialization
	void  Start () {
		sportFriendModeButton.Refresh(true);
		playerFriendModeButton.Refresh(false);
	}

	// Update is called once per frame
	void  Update () {
	}

	public override void Open() {
		gameObject.SetActive(true);
		mainModuleFrame.SetActive(true);
		Refresh();
	}

	public override void Close() {
		gameObject.SetActive(false);
		mainModuleFrame.SetActive(false);
	}

	public void Refresh() {
	}

	public void OpenAddFriend() {
		addFriendScript.Open();
	}
}
