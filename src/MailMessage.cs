/// <summary>
/// Plain record of one mail entry: server id, sender id and name.
/// </summary>
public class MailMessage
{
    public long id;
    public string fromPlayerId;
    public string name;

    public MailMessage()
    {
    }
}
