/*
 * Gives a friend-mode tab two looks. Refresh(true) shows the chosen sprite with the week label,
 * and Refresh(false) shows the unchosen sprite with the day label. Each call sets all four
 * objects.
 */
using UnityEngine;

public class FriendModeButtonScript : MonoBehaviour {
	public UISprite choiceSprite;
	public UISprite unchoiceSprite;

	public UILabel dayLabel;
	public UILabel weekLabel;


	// Use this for initialization
	void  Start () {
	}

	// Update is called once per frame
	void  Update () {
	}

	public void Refresh(bool choice) {
		if(choice) {
			choiceSprite.gameObject.SetActive(true);
			unchoiceSprite.gameObject.SetActive(false);
			dayLabel.gameObject.SetActive(false);
			weekLabel.gameObject.SetActive(true);
		}else{
			choiceSprite.gameObject.SetActive(false);
			unchoiceSprite.gameObject.SetActive(true);
			dayLabel.gameObject.SetActive(true);
			weekLabel.gameObject.SetActive(false);
		}
	}
}
