/*
 * List cell for one friend-invite mail. Refresh takes a MailMessage, runs Start on demand to find
 * the child widgets, and stores the sender and mail ids. Agree and refuse send a RECECIVEMAIL
 * command for that single mail. On success it broadcasts "RemoveMail" with the id so the panel
 * drops the entry.
 */
using System.Timers;
using UnityEngine;
using Debugger = MyDebug.Debug;

public class MessageCell : Cell
{
    private UISprite headSpr;
    private UILabel nameLabel;
    private UIButton refuseBtn;
    private UIButton agreeBtn;
    /// <summary>
    /// Refresh can arrive before Unity calls Start, so Refresh also calls Start, and this flag
    /// stops the lookups running twice.
    /// </summary>
    private bool isInited = false;

    private string friendID;
    private long mailID;

    // Use this for initialization
    void Start()
    {
        if (!isInited)
        {
            headSpr = transform.Find("Head").GetComponent<UISprite>();
            nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
            refuseBtn = transform.Find("ButtonRefuse").GetComponent<UIButton>();
            agreeBtn = transform.Find("ButtonAgree").GetComponent<UIButton>();
            isInited = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnAgreeBtn()
    {
        Debugger.Log(">>agreed:" + friendID);
        // With isAll false, the request acts on this mail only, unlike the panel's accept-all and
        // refuse-all.
        RecieveMail(1, mailID, true, false);
    }

    public void OnRefuseBtn()
    {
        Debugger.Log(">>refused:" + friendID);
        RecieveMail(1, mailID, false, false);
    }

    // type：1：好友邀请；isAcceped：是否同意
    public void RecieveMail(int type, long id, bool isAcceped, bool isAll)
    {
        Map<string, object> param = new Map<string, object>();
        param.Add("type", type);
        param.Add("mail_id", id);
        param.Add("is_accepted", isAcceped);
        param.Add("is_all", isAll);

        // The three callbacks handle success, a server-reported failure (logged with its message)
        // and a network error. Only success removes the mail, so after a failed reply the cell
        // stays in place.
        CommandExecutor.Execute(CommandConstants.RECECIVEMAIL, param,
            (cmdOrder) =>
            {
                Messenger<long>.Broadcast("RemoveMail", id);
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

    public override void Refresh(object obj)
    {
        if (!isInited)
        {
            Start();
        }
        MailMessage msg = (MailMessage)obj;
        friendID = msg.fromPlayerId;
        mailID = msg.id;
        nameLabel.text = msg.name;
    }
}
