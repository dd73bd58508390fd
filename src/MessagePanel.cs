/*
 * Mail dialog that lists pending friend invites. OpenMessagePanel opens the dialog, clears the
 * list and asks the server for type-1 mail, turning each playerMailList entry into a MailMessage
 * for cellMgr. Single replies come back through the "RemoveMail" message from MessageCell, while
 * accept-all and refuse-all send one request and clear everything. Each removal also prunes
 * Player.Instance.playerMailList and resets the mail badge count. While the panel is open,
 * LevelChooseController's forbid table holds it under its ToString name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyDebug;

//消息面板
public class MessagePanel : BaseDialog
{
    public CellMgr cellMgr;
    /// <summary>
    /// Awake sets Body. OpenMessagePanel calls Awake itself if it hasn't run, so this flag keeps it
    /// to one lookup.
    /// </summary>
    private bool isInited = false;

    List<object> objList = new List<object>();

    // Use this for initialization
    void Start()
    {
        Messenger<long>.AddListener("RemoveMail", RemoveMail);
    }

    void OnDestroy()
    {
        Messenger<long>.RemoveListener("RemoveMail", RemoveMail);
    }

    void Awake()
    {
        if (!isInited)
        {
            Body = transform.Find("body").gameObject;
            isInited = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 向服务器请求信息
    /// </summary>
    void RequestMessage()
    {
        Map<string, object> param = new Map<string, object>();
        param.Add("type", 1);

        // The list is emptied and shown before the request, and the success callback refills this
        // same list.
        objList.Clear();
        cellMgr.Refresh(objList);

        CommandExecutor.Execute(CommandConstants.QUERYMAIL, param,
            (cmdOrder) =>
            {
                Dictionary<string, object> data = CommandExecutor.GetExecuteSuccData(CommandConstants.QUERYMAIL, cmdOrder);
                // Each entry must carry fromPlayerId, name and id. A missing key throws
                // KeyNotFoundException, and an id that isn't a number makes long.Parse throw.
                System.Collections.IList list = (System.Collections.IList)data["playerMailList"];

                foreach (object o in list)
                {
                    var listItem = (Dictionary<string, object>)o;

                    MailMessage msg = new MailMessage();
                    msg.fromPlayerId = listItem["fromPlayerId"].ToString();
                    msg.name = listItem["name"].ToString();
                    msg.id = long.Parse(listItem["id"].ToString());

                    objList.Add(msg);
                }
                RefreshList();
            },

                (cmdOrder) =>
                {
                    Debugger.Log(CommandExecutor.GetExecuteFailMsg(CommandConstants.QUERYMAIL, cmdOrder));
                },

                (cmdOrder) =>
                {
                    Debugger.Log("网络异常");
                }
            );
    }

    void RefreshList()
    {
        cellMgr.Refresh(objList);
    }

    void RemoveAllMail()
    {
        objList.Clear();
        cellMgr.Refresh(objList);
        // Only type-1 mail is dropped from the player's list, so other mail types stay counted.
        Player.Instance.playerMailList.RemoveAll(m => m.Type == 1);
        RecountMail();
    }

    // The mail badge counts the pushed mail still unanswered.
    void RecountMail()
    {
        // Setting updateMailCount flags the badge to refresh from the new count.
        Player.Instance.mailCount = Player.Instance.playerMailList.Count;
        Player.Instance.updateMailCount = true;
    }

    void RemoveMail(long mailID)
    {
        for (int i = 0; i < objList.Count; i++)
        {
            MailMessage msg = (MailMessage)objList[i];
            if (msg.id == mailID)
            {
                objList.RemoveAt(i);
            }
        }
        cellMgr.Refresh(objList);
        // Removes the mail by id from both the visible list and the player's stored list, then
        // recounts.
        Player.Instance.playerMailList.RemoveAll(m => m.Id == mailID);
        RecountMail();
    }

    void RecieveMail(int type, bool isAcceped)
    {
        Map<string, object> param = new Map<string, object>();
        param.Add("type", type);
        // mail_id 0 together with is_all true answers every pending mail of this type in one
        // request.
        param.Add("mail_id", 0);
        param.Add("is_accepted", isAcceped);
        param.Add("is_all", true);

        CommandExecutor.Execute(CommandConstants.RECECIVEMAIL, param,
            (cmdOrder) =>
            {
                RemoveAllMail();
            },

                (cmdOrder) =>
                {
                    Debugger.Log(CommandExecutor.GetExecuteFailMsg(CommandConstants.RECECIVEMAIL, cmdOrder));
                },

                (cmdOrder) =>
                {
                    Debugger.Log("网络异常");
                }
            );
    }

    public void RefuseAll()
    {
        RecieveMail(1, false);
    }

    public void AcceptAll()
    {
        RecieveMail(1, true);
    }

	public void OpenMessagePanel()
	{
        if (!isInited)
        {
            Awake();
        }

        Open();
        RequestMessage();

        // The entry is keyed by this component's ToString, so CloseMessagePanel must unregister
        // with the same key.
        LevelChooseController.PutForbitDic(this.ToString(), 1);

        cellMgr.scrollView.SetDragAmount(0, 0, false);//初始化上滚动条位置
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{
	}

    public void CloseMessagePanel()
    {
        Close();

        // When no mail is left, it broadcasts "OnHeartBeatSuccess" with 0.
        if (objList.Count < 1)
        {
            Messenger<int>.Broadcast("OnHeartBeatSuccess", 0);
        }

        LevelChooseController.RemoveForbitDic(this.ToString());
    }
}
