/*
 * Panel for sending a friend request. Open shows the player's own id and clears the input, and
 * Send validates the typed id and hands the network call to a NetThreadProcessor. Update pumps
 * that processor every frame so its success callback runs.
 */
using UnityEngine;

public class AddFriendScript : MonoBehaviour {
	public UIInput input;
	public UILabel gameIdLabel;
	public Dialog dialog;
	public Load load;
	private NetThreadProcessor processor = new NetThreadProcessor();

	// Use this for initialization
	void  Start () {
	}

	// Update is called once per frame
	void  Update () {
		processor.Process();
	}

	public void Open() {
		gameObject.SetActive(true);
		gameIdLabel.text = Player.Instance.PlayerId;
		input.label.text = string.Empty;
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	public void Send() {
		string addId = input.label.text;
		// A null, empty or whitespace-only id stops here with a dialog, and no request is started.
		if(addId == null || string.Empty.Equals(addId.Trim())) {
			dialog.OpenSingle("请输入对方id。", null);
			return;
		}

		processor.load = load;
		processor.dialog = dialog;
		processor.succProcess = () => {
			dialog.OpenSingle("好友请求发送成功", null);
		};
		processor.threadProcess = () => {
			PlayerDAO playerDao = Player.Instance.GetPlayerDao();
			playerDao.SendAddFriend(Player.Instance, addId);
		};
		processor.OpenLoadAndStartThread();
	}

}
