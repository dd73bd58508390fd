/// <summary>
/// Two transport kinds; implicit values make HTTP 0 and TCP 1.
/// </summary>
public enum ProtocolCategory
{
	HTTP,
	TCP
}
