/*
 * Lets the player type another player's ID and send a friend request with the APPLYFRIEND command,
 * and shows the player's own ID so it can be shared. If the request succeeds the panel hides
 * itself; if it fails, a warning dialog is broadcast.
 */
using UnityEngine;

/**
 * 添加好友面板，玩家输入好友ID，点击发送按钮后向对方发送好友申请
 */
public class AddFriendPanel : MonoBehaviour {
	
	private UIInput mInput;
	private UILabel idText;
	
	void Start () {
		// Children are found by name, so the hierarchy must contain objects named Input and
		// MyIDLabel.
		mInput = transform.Find("Input").GetComponent<UIInput>();
		idText = transform.Find("MyIDLabel").GetComponent<UILabel>();
		idText.text = Player.Instance.Id;
	}
	
	/**
	 * 发送按钮
	 */
	public void OnSendButton()
	{
		string friendId = mInput.label.text;
		
		if(friendId != string.Empty){
			SendRequest(friendId);
			// The input is cleared as soon as the request is sent, before the command's result
			// comes back.
			mInput.label.text = string.Empty;
		}
		else{
			Debugger.Log("Empty!!");
		}
	}
	
	public void CloseAddFriend()
	{
		this.gameObject.SetActive(false);
	}
	
	/**
	 * 好友申请发送逻辑
	 */
	private void SendRequest(string remotePlayerID)
	{
		Debugger.Log("Add:" + remotePlayerID);
		AddFriend(remotePlayerID);
	}

    private void AddFriend(string remotePlayerID)
    {
        Map<string, object> inData = new Map<string, object>();
        inData.Put("friendId", remotePlayerID);

        // The three callbacks handle, in order, success, a failure reported by the server (its
        // message is shown), and a network failure (a fixed warning asking the player to check the
        // connection).
        CommandExecutor.Execute(CommandConstants.APPLYFRIEND, inData,
            (cmdOrder) =>
            {
                CloseAddFriend();
            },
            (cmdOrder) =>
            {
                string msg = CommandExecutor.GetExecuteFailMsg(CommandConstants.APPLYFRIEND, cmdOrder);
                Messenger<string>.Broadcast("WarnDialogOpen", msg);
            },
            (cmdOrder) =>
            {
                Messenger<string>.Broadcast("WarnDialogOpen", "该功能需要联网，请检查您的网络连接状态！");
            }, true);
    }
}
