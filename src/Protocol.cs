/// <summary>
/// A blocking transport (TCPProtocol, HTTPProtocol).
/// </summary>
public interface Protocol
{
	void Connect(string ip, int port);
	void ReConnect();
	void Send(byte[] data);
	byte[] Receive();
	string GetIP();
	int GetPort();
	void Close();
	bool Connected();
}
