/*
 * A list cell for a friend star-ranking row, filled by Refresh from a PlayerFriend. Child lookups
 * happen once, in Start or on the first Refresh if that comes first. The OnDelFriendsButton
 * message shows or hides the row's check button. OnCheckMark toggles the mark and keeps
 * FriendPanel.delFriendsList in step with it by player id.
 */
using UnityEngine;

public class FriendStarCell : Cell {
	private UISprite medalSpr;
	private UISprite headSpr;
	private UISprite frameSpr;
	private UILabel nameLabel;
	private UILabel stageLabel;
	private UILabel starLabel;
	private UILabel placeLabel;
	private bool isInited = false;
	private string playerID = null;
	private GameObject checkButton = null;
	private GameObject checkMark = null;

	// Use this for initialization
	void  Start () {
		if(isInited == false) {
			medalSpr = transform.Find("Medal").GetComponent<UISprite>();
			headSpr = transform.Find("Head").GetComponent<UISprite>();
			frameSpr = transform.Find("Frame").GetComponent<UISprite>();
			nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
			stageLabel = transform.Find("StageLabel").GetComponent<UILabel>();
			starLabel = transform.Find("StarLabel").GetComponent<UILabel>();
			placeLabel = transform.Find("PlaceLabel").GetComponent<UILabel>();
			checkButton = transform.Find("ButtonMark").gameObject;
			checkMark = checkButton.transform.Find("Gou").gameObject;
			checkMark.SetActive(false);
			checkButton.SetActive(false);
			Messenger<bool>.AddListener("OnDelFriendsButton", OnDelFriendsButton);

			isInited = true;
		}
	}

	void OnDestroy () {
		Messenger<bool>.RemoveListener("OnDelFriendsButton", OnDelFriendsButton);
	}

	void OnDelFriendsButton(bool _active) {
		// The player's own row never shows a checkbox.
		if(Player.Instance.Id == playerID) {
			return;
		}

		// Each delete session starts and ends with the row unmarked, as the delete list does.
		checkMark.SetActive(false);
		checkButton.SetActive(_active);
	}

	// Update is called once per frame
	void  Update () {
	}

	/// <summary>
	/// The Contains checks keep the id out of the list twice, and they turn removal of an absent id
	/// into a no-op.
	/// </summary>
	public void OnCheckMark() {
		if(!checkMark.activeSelf) {
			checkMark.SetActive(true);
			if(!FriendPanel.delFriendsList.Contains(playerID)) {
				FriendPanel.delFriendsList.Add(playerID);
			}
		}else{
			checkMark.SetActive(false);
			if(FriendPanel.delFriendsList.Contains(playerID)) {
				FriendPanel.delFriendsList.Remove(playerID);
			}
		}
	}

	public override void  Refresh (object obj) {
		if(isInited == false) {
			Start();
		}
		PlayerFriend playerFriend = (PlayerFriend)obj;
		playerID = playerFriend.PlayerId;
		headSpr.spriteName = "btn_cannon_" + playerFriend.CannonId;

		placeLabel.text = playerFriend.Rank.ToString();
		// Ranks 1 to 3 use the medal sprite named rank plus the number, at 80x70, with the place
		// number hidden. Higher ranks show the number on a 43x43 background.
		if(playerFriend.Rank < 4){
			medalSpr.spriteName = "rank" + playerFriend.Rank;
			medalSpr.width = 80;
			medalSpr.height = 70;
			placeLabel.text = string.Empty;
		}else{
			medalSpr.spriteName = "数字底";
			medalSpr.width = 43;
			medalSpr.height = 43;
		}

		nameLabel.text = playerFriend.Name;
		// The player's own row gets a different frame sprite and a fixed name instead of their
		// stored name.
		if(playerFriend.PlayerId == Player.Instance.Id){
			frameSpr.spriteName = "黄条";
			nameLabel.text = "我";
		}
		stageLabel.text = "第 " + playerFriend.Stage + " 关";
		starLabel.text = playerFriend.Star.ToString();

	}
}
