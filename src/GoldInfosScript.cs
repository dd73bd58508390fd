/*
 * Keeps a gold label current. It reads Player.Instance at start and whenever needRefreshGold is
 * set. It also shows any number sent on the GoldLabelRefresh message as given.
 */
using UnityEngine;

public class GoldInfosScript : MonoBehaviour {
	public UILabel goldLabel;

	// Use this for initialization
	void  Start () {
		Refresh();
		Messenger<int>.AddListener("GoldLabelRefresh", Refresh);
	}

	void  OnDestroy () {
		Messenger<int>.RemoveListener("GoldLabelRefresh", Refresh);
	}

	// Update is called once per frame
	void  Update () {
		if(Player.Instance.needRefreshGold) {
			Refresh();
			Player.Instance.needRefreshGold = false;
		}
	}

	public void Refresh() {
		goldLabel.text = Player.Instance.GetGold() + string.Empty;
	}

	public void Refresh(int num) {
		goldLabel.text = num + string.Empty;
	}
}
