using UnityEngine;

public class DiamondInfosScript : MonoBehaviour {
	public UILabel diamondLabel;

	// Use this for initialization
	void  Start () {
		Refresh();
	}
	
	// Update is called once per frame
	void  Update () {
		// The flag is cleared after refreshing, so each request redraws the label once.
		if(Player.Instance.needRefreshDiamond) {
			Refresh();
			Player.Instance.needRefreshDiamond = false;
		}
	}

	public void Refresh() {
		diamondLabel.text = Player.Instance.GetDiamond() + string.Empty;
	}
}
