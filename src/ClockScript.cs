using UnityEngine;

public class ClockScript : MonoBehaviour {
	public UISprite minutesSprite;
	public UISprite seconds1Sprite;
	public UISprite seconds2Sprite;


	// Use this for initialization
	void  Start () {
	
	}
	
	// Update is called once per frame
	void  Update () {
	
	}

	/// <summary>
	/// Seconds are split into tens and units digit sprites; 47 gives "4" and "7".
	/// </summary>
	public void Refresh(int minutes, int seconds){
		minutesSprite.spriteName = minutes + string.Empty;
		seconds1Sprite.spriteName = (seconds / 10) + string.Empty;
		seconds2Sprite.spriteName = (seconds % 10) + string.Empty;
	}
}
