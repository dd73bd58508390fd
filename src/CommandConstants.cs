/// <summary>
/// HTTP command names; each value equals its name.
/// </summary>
public class CommandConstants
{
	/// <summary>
	/// The text of each value is the command itself: renaming a constant keeps the command, but
	/// editing its string changes what is sent.
	/// </summary>
	public const string AUTH = "AUTH";
	public const string LOGIN = "LOGIN";
	public const string SYCNDATA = "SYCNDATA";
	public const string HEARTBEAT = "HEARTBEAT";
	public const string LOGNEW = "LOGNEW";
	public const string APPLYFRIEND = "APPLYFRIEND";
	public const string QUERYFRIENDS = "QUERYFRIENDS";
	public const string REMOVEFRIENDS = "REMOVEFRIENDS";
	public const string QUERYLEVELFRIENDS = "QUERYLEVELFRIENDS";
	public const string QUERYMAIL = "QUERYMAIL";
	public const string RECECIVEMAIL = "RECECIVEMAIL";
}
