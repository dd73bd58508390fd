/*
 * Shows the player's friends, fetched from the server with the QUERYFRIENDS command, and lets the
 * player add or remove friends. RequestFriends turns the reply into PlayerFriend objects in
 * objList, ranks them, and hands the list to cellMgr. Deleting takes two steps. The first press of
 * the delete button starts deletion mode and broadcasts OnDelFriendsButton. The second press sends
 * the IDs collected in delFriendsList with REMOVEFRIENDS, and OnDelFinish then restores the
 * buttons. The panel registers itself with LevelChooseController when the friend list arrives and
 * removes itself when closed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/**
 * 好友面板，数据源为好友链表，每个好友一个单元格表示。
 */
public class FriendPanel : BaseDialog {

	/**
	 * 当前好友链表
	 */
	private List<object> objList = new List<object>();
	
	/**
	 * 好友列表数据控制器
	 */
	public CellMgr cellMgr;
	
	public UILabel addText;
	public UILabel delText;
	
	private bool isInited;
	/**
	 * 好友是否删除状态
	 */
	private bool isDellingFriends;
	/**
	 * 要删除的好友链表
	 */
	public static List<string> delFriendsList = new List<string>();
	
	private GameObject addFriend;
	
	void Start()
	{
	}
	
	void Awake()
	{
		if (!isInited) {
			Body = transform.Find("body").gameObject;
			// Body starts 2000 units up, out of view.
			Body.transform.localPosition = Vector3.up * 2000;
	
			addFriend = Body.transform.Find("AddFriend").gameObject;
			
			isDellingFriends = false;
		}
		// The flag lets OpenFriendPanel call Awake before Unity does without running the lookups
		// twice.
		isInited = true;
	}

    /**
	 * 打开面板
	 */
	private void MyOpen()
	{
		//play base function
		if(Body != null)
		BodyShow(
			new Vector3(0, 700 + UnityEngine.Screen.height / 2, 0), 
			new Vector3(0, initBodyPosition.y, 0), 
			new Vector3(0, 80, 0), 0.25f, 0.1f);
	}
	
	private void RequestFriends()
	{
		Map<string, object> inData = new Map<string, object>();
		inData.Add("page", 1);
		inData.Add("pageSize", 20);
		// The list is emptied before the request is sent, so after a failure it stays empty.
		objList.Clear();
		
		CommandExecutor.Execute(CommandConstants.QUERYFRIENDS, inData,
            (cmdOrder) =>
            {
				// The panel is opened and registered only after the data has arrived, and the
				// scroll view is reset to the top.
				Open();
				LevelChooseController.PutForbitDic(this.ToString(), 1);
				cellMgr.scrollView.SetDragAmount(0, 0, false);
				Dictionary<string, object> map = CommandExecutor.GetExecuteSuccData(CommandConstants.QUERYFRIENDS, cmdOrder);
				IList friendList = (IList)map["friends"];
				// Ranks follow the order the server sends, starting at 1. The player's own entry
				// is skipped here and added back below.
				int index = 1;
				bool isHaveSelf = false;
				foreach (object obj in friendList)
				{
					Dictionary<string, object> friendMap = (Dictionary<string, object>)obj;
					if(friendMap["id"].Equals(Player.Instance.Id))
					{
						isHaveSelf = true;
						continue;
					}
					
					PlayerFriend playerFriend = new PlayerFriend();
					playerFriend.Name = friendMap["name"].ToString();
					playerFriend.PlayerId = friendMap["id"].ToString();
					playerFriend.CannonId = int.Parse(friendMap["curCannonId"].ToString());
					playerFriend.Star = int.Parse(friendMap["totalStar"].ToString());
					playerFriend.Stage = int.Parse(friendMap["maxStageId"].ToString());
					playerFriend.Rank = index++;
					objList.Add(playerFriend);
				}
				
				// The player is placed before the first entry whose Star is not greater than the
				// player's own. For example, with friends at stars 30, 20, 10 and the player at
				// 20, the player goes to index 1 and the ranks become 1 to 4.
				if(isHaveSelf)
				{
					//add self
					Player player = Player.Instance;
					PlayerFriend playerFriend = new PlayerFriend();
					playerFriend.PlayerId = player.Id;
					playerFriend.Star = player.GetTotalStar();
					playerFriend.Stage = player.MaxStageId;
					playerFriend.CannonId = player.CurCannonId;
					bool isHaveSet = false;
					for (int i = 0; i < objList.Count; i++) {
						if (playerFriend.Star >= ((PlayerFriend)objList[i]).Star) {
							objList.Insert(i, playerFriend);
							isHaveSet = true;
							break;
						}
					}
					
					// If the list is empty, the loop above never ran, so the player becomes the
					// only entry. Otherwise, if no place was found, the player is appended at the
					// end.
					if (objList.Count == 0) {
						objList.Insert(0, playerFriend);
					} else {
						if (!isHaveSet) {
							objList.Insert(objList.Count, playerFriend);
						}
					}
					
					// Ranks are renumbered from 1 so that they match the positions after the
					// insert.
					for (int i = 0; i < objList.Count; i++) {
						((PlayerFriend)objList[i]).Rank = i + 1;
					}
				}
				
				RefreshList();
			}, 
            (cmdOrder) =>
            {
                // On either kind of failure the whole panel is deactivated and a warning dialog is
                // broadcast.
                this.gameObject.SetActive(false);
				string msg = CommandExecutor.GetExecuteFailMsg(CommandConstants.QUERYFRIENDS, cmdOrder);
				Messenger<string>.Broadcast("WarnDialogOpen", msg);
			}, 
            (cmdOrder) =>
            {
                this.gameObject.SetActive(false);
				Messenger<string>.Broadcast("WarnDialogOpen", "该功能需要联网，请检查您的网络连接状态！");
			}, true);
	}

    /**
     * 刷新列表
     */
    private void RefreshList()
    {
        cellMgr.Refresh(objList);
    }

    private void RemoveFriends()
    {
        Map<string, object> inData = new Map<string, object>();
        inData.Add("friendIdList", delFriendsList);

        CommandExecutor.Execute(CommandConstants.REMOVEFRIENDS, inData,
            (cmdOrder) =>
            {
                OnDelSuccess();
            }, (cmdOrder) =>
            {
                string msg = CommandExecutor.GetExecuteFailMsg(CommandConstants.REMOVEFRIENDS, cmdOrder);
                Messenger<string>.Broadcast("WarnDialogOpen", msg);
            }, (cmdOrder) =>
            {
                Messenger<string>.Broadcast("WarnDialogOpen", "该功能需要联网，请检查您的网络连接状态！");
            }, true);
    }

    private void OnDelSuccess()
    {
        // For each ID, only the first matching entry is removed.
        foreach (string playerId in delFriendsList)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                PlayerFriend playerF = (PlayerFriend)objList[i];
                if (playerF.PlayerId == playerId)
                {
                    objList.Remove(playerF);
                    break;
                }
            }
        }

        //更新界面
        RequestFriends();
        //删除好友过程结束
        OnDelFinish();
    }
	
	/**
	 * 删除好友过程结束
	 */
	private void OnDelFinish()
	{
		addText.text = "添加好友";
		delText.text = "删除好友";
		Messenger<bool>.Broadcast("OnDelFriendsButton", false);
		isDellingFriends = false;
	}
	
	/**
	 * 删除按钮
	 */
	public void OnDelFriendsButton()
	{
		// The same button toggles deletion mode. When the mode is already on, it submits the
		// selected IDs, or simply leaves the mode if none were selected.
		if(isDellingFriends)
		{
			if(delFriendsList.Count > 0)
			{
                RemoveFriends();
			}
			else
			{
				OnDelFinish();
			}
		}
		else
		{
			//删除好友过程开始
			Messenger<bool>.Broadcast("OnDelFriendsButton", true);
			delFriendsList.Clear();
			isDellingFriends = true;
			delText.text = "确认";
			addText.text = "取消";
		}
	}
	
	/**
	 * 打开好友面板
	 */
	public void OpenFriendPanel()
	{
		if(!isInited)
			Awake();
    	RequestFriends();
	}
	
	/**
	 * 打开添加好友界面
	 */
	public void OpenAddFriend()
	{
		// In deletion mode the add button is labelled as cancel, so pressing it ends deletion
		// instead of opening the add-friend panel.
		if(isDellingFriends)
		{
			OnDelFinish();
		}
		else
		{
			addFriend.SetActive(true);
		}
	}
	
	private void OnEnable(){}
	
	private void OnDisable(){}
	
	/**
	 * 关闭好友面板
	 */
	public void CloseFriendPanel()
	{
		Close();
        LevelChooseController.RemoveForbitDic(this.ToString());		
	}
}
