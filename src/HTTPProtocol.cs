/// <summary>
/// Wraps one IPv4 TCP socket with 10-second send and receive timeouts and sends raw bytes with no
/// framing. Connect stores the address, closes any earlier socket and opens a new one. ReConnect
/// repeats Connect with the stored address, and Send calls it first when the socket reports it is
/// not connected. Connect must run before Send, Receive, Close or Connected, since they use the
/// socket directly. Receive returns, as a new array, exactly the bytes one socket read delivered,
/// at most 2048; a read of 0 bytes gives an empty array.
/// </summary>
public class HTTPProtocol : Protocol
{
    private string ip;
    private int port;

    private System.Net.Sockets.Socket socket;
    private int receiveTimeout = 10000;
    private int sendTimeout = 10000;

    public HTTPProtocol()
    {
    }

    static private int BUFF_SIZE = 2048;

    public void Connect(string ip, int port)
    {
        this.ip = ip;
        this.port = port;
        if (socket != null)
        {
            socket.Close();
        }
        socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
        socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.SendTimeout, sendTimeout);
        socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReceiveTimeout, receiveTimeout);
        socket.Connect(ip, port);
    }

    public void ReConnect()
    {
        Connect(ip, port);
    }

    public void Send(byte[] buff)
    {
        if (!socket.Connected)
        {
            ReConnect();
        }
        socket.Send(buff);
    }

    public byte[] Receive()
    {
        byte[] lbyBuff = new byte[BUFF_SIZE];
        int lnLen = socket.Receive(lbyBuff);
        byte[] lbyResult = new byte[lnLen];
        for (int lnIndex = 0; lnIndex < lnLen; lnIndex++)
        {
            lbyResult[lnIndex] = lbyBuff[lnIndex];
        }
        return lbyResult;
    }

    public string GetIP()
    {
        return ip;
    }

    public int GetPort()
    {
        return port;
    }

    public void Close()
    {
        socket.Close();
    }
    public bool Connected()
    {
        return socket.Connected;
    }
}
