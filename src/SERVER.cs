/// <summary>
/// The servers reached over TCP; NetworkCommunicationMgr keeps one connection per value.
/// </summary>
public enum SERVER
{
	GameServer
}
