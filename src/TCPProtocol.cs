/*
 * Sends length-prefixed messages over one IPv4 TCP socket and turns socket failures into
 * ResponseException codes: -1 for connect, -2 for send and -3 for receive. Connect replaces any
 * earlier socket. Send reconnects to the stored address when the socket is not connected or not
 * writable in time. Receive returns the bytes of a single read with no deframing.
 */
using System.Linq;
using System;

public class TCPProtocol : Protocol
{
    private string ip;
    private int port;

    private System.Net.Sockets.Socket socket;
    /// <summary>
    /// Receive waits up to 300 s.
    /// </summary>
    private int receiveTimeout = 300000;
    private int sendTimeout = 3000;

    public TCPProtocol()
    {
    }

    static private int BUFF_SIZE = 4096;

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
        socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.Debug, true);
        try
        {
            socket.Connect(ip, port);
        }
        catch (System.Net.Sockets.SocketException)
        {
            // Only a SocketException from Connect becomes code -1; other exceptions, such as an
            // invalid argument, pass through unchanged.
            throw new ResponseException(-1, "网络不给力，请检查网络连接。");
        }
    }

    private void ConnectCallback(IAsyncResult asyncResult)
    {
    }

    public void ReConnect()
    {
        Connect(ip, port);
    }

    public void Send(byte[] data)
    {
        // ErrorNumber records how far Send got (1 at start, 2 inside reconnect, 3 after
        // reconnecting, 4 once framed, 5 once sent) and goes into the -2 error text.
        int ErrorNumber = 1;
        try
        {
            if (!socket.Connected)
            {
                ErrorNumber = 2;
                ReConnect();
                ErrorNumber = 3;
            }

            // The length is cast to short and its bytes are reversed, which gives a two-byte
            // big-endian prefix on little-endian hosts: a 300-byte payload is 0x012C and goes out
            // as 01 2C. Payloads must stay within 32767 bytes for the prefix to hold their length.
            short length = (short)data.Length;
            byte[] reverseLen = BitConverter.GetBytes(length).Reverse().ToArray();
            byte[] newData = new byte[reverseLen.Length + data.Length];
            Array.Copy(reverseLen, 0, newData, 0, reverseLen.Length);
            Array.Copy(data, 0, newData, reverseLen.Length, data.Length);
            ErrorNumber = 4;
            // Waits up to 10 ms for the socket to become writable; when it does not, it reconnects
            // and sends on the new connection.
            if(socket.Poll(10000, System.Net.Sockets.SelectMode.SelectWrite))
            {
                socket.Send(newData);
            }
            else
            {
                ReConnect();
                socket.Send(newData);
            }
            ErrorNumber = 5;

        }
        catch (System.Net.Sockets.SocketException e)
        {
            // Only a SocketException is wrapped here; a ResponseException -1 raised by ReConnect
            // passes out unchanged.
            throw new ResponseException(-2, socket.Connected + ", " + ErrorNumber + ", " + e.Message + ", " + e.SocketErrorCode + ", " + e.Source + ", " + e.Source + ": " + ip + ", " + port + " 网络不给力，发送数据失败。");
        }
    }

    private void SendCallback(IAsyncResult asyncResult)
    {
    }

    public byte[] Receive()
    {
        byte[] lbyBuff = new byte[BUFF_SIZE];
        try
        {
            int lnLen = socket.Receive(lbyBuff);

            // A read of 0 bytes means the peer closed the connection, and Receive then returns
            // null instead of an empty array.
            if (lnLen <= 0)
            {
                return null;
            }

            byte[] lbyResult = new byte[lnLen];
            for (int lnIndex = 0; lnIndex < lnLen; lnIndex++)
            {
                lbyResult[lnIndex] = lbyBuff[lnIndex];
            }
            return lbyResult;
        }
        catch (Exception)
        {
            // Every failure, including the receive timeout, is reported as code -3 together with
            // the stored address.
            throw new ResponseException(-3, ip + "," + port + " 网络不给力，接收数据失败。");
        }
    }

    public void Close()
    {
        socket.Close();
    }

    public bool Connected()
    {
        // Returns false before the first Connect, when no socket exists yet.
        if(socket == null)
        {
            return(false);
        }
        return (socket.Connected);
    }

    public string GetIP()
    {
        return ip;
    }

    public int GetPort()
    {
        return port;
    }
}
