/*
 * Shows the unread mail badge. On the first frame and whenever updateMailCount is set, it writes
 * mailCount, hides the background and label at zero or shows them otherwise, and then clears the
 * flag.
 */
using UnityEngine;

public class MailAmountScript : MonoBehaviour {
	public UILabel label;
	public UISprite background;
	private bool isInited = false;

	// Update is called once per frame
	void  Update () {
		if(!isInited || Player.Instance.updateMailCount) {
			Refresh();
			if(Player.Instance.mailCount == 0) {
				Close();
			}else{
				Open();
			}
			Player.Instance.updateMailCount = false;
			isInited = true;
		}
	}

	public void Refresh(){
		label.text = Player.Instance.mailCount + string.Empty;
	}

	public void Open() {
		background.gameObject.SetActive(true);
		label.gameObject.SetActive(true);
	}

	public void Close() {
		background.gameObject.SetActive(false);
		label.gameObject.SetActive(false);
	}

}
