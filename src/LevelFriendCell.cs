/*
 * A list cell for a per-level friend score row, filled by Refresh from a PlayerFriend. Child
 * lookups happen once, in Start or on the first Refresh. Ranks 1 to 3 show a 43x33 medal and hide
 * the number, and higher ranks show the number on a 25x25 background.
 */
using UnityEngine;

public class LevelFriendCell : Cell {
	private UISprite medalSpr;
	private UISprite headSpr;
	private UILabel nameLabel;
	private UILabel scoreLabel;
	private UILabel placeLabel;
	private bool isInited = false;

	// Use this for initialization
	void  Start () {
		if(isInited == false) {
			medalSpr = transform.Find("Medal").GetComponent<UISprite>();
			headSpr = transform.Find("Head").GetComponent<UISprite>();
			nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
			scoreLabel = transform.Find("ScoreLabel").GetComponent<UILabel>();
			placeLabel = transform.Find("PlaceLabel").GetComponent<UILabel>();
			isInited = true;
		}
	}

	public override void  Refresh (object obj) {
		if(isInited == false) {
			Start();
		}
		PlayerFriend playerFriend = (PlayerFriend)obj;
		headSpr.spriteName = "btn_cannon_" + playerFriend.CannonId;

		placeLabel.text = playerFriend.Rank.ToString();
		if(playerFriend.Rank < 4){
			medalSpr.spriteName = "rank" + playerFriend.Rank;
			medalSpr.width = 43;
			medalSpr.height = 33;
			placeLabel.text = string.Empty;
		}else{
			medalSpr.spriteName = "数字底";
			medalSpr.width = 25;
			medalSpr.height = 25;
		}

		nameLabel.text = playerFriend.Name;
		// The [f3f230] prefix is an NGUI colour tag, so the player's own name and score are drawn
		// tinted.
		if(playerFriend.PlayerId == Player.Instance.Id){
			nameLabel.text = "[f3f230]我";
			scoreLabel.text = "[f3f230]" + playerFriend.Score.ToString();
		}else{
			scoreLabel.text = playerFriend.Score.ToString();
		}
	}
}
