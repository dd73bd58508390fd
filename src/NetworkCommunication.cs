using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// One TCP connection per SERVER. Each message is a 2-byte big-endian length followed by the
/// payload.
/// </summary>
public class NetworkCommunication {
	private Socket socket ;
	private Thread thread;
	private ManualResetEvent recManualEvent = new ManualResetEvent(false);
	private ManualResetEvent sendManualEvent = new ManualResetEvent(false);
	private string ip;
	private int port;
	private bool stopThread;
	/// <summary>
	/// Sends time out after 5 s. Receives time out after 120 s.
	/// </summary>
	private int sendTimeout = 5000;
	private int receiveTimeout = 120000;
	private int BUFF_SIZE = 20480;
	private bool sendSucc = true;
	private readonly object connectLocker = new object();
	private byte[] pending = new byte[0];	// the start of a frame the last read cut off
	private SERVER server;
	public NetworkCommunication(SERVER server) {
		this.server = server;
	}

	public bool IsConnect() {
		if (socket == null) {
			return false;
		}
		return socket.Connected;
	}

	/// <summary>
	/// Any running receive thread is signalled and ends (aborted only if it hangs) before a new one starts.
	/// </summary>
	public void NewThread() {
		if (thread != null && thread.IsAlive) {
			StopThread();
			// The old thread is let end first, so that it cannot reset the event the new thread waits on.
			if (!thread.Join(1000)) {
				thread.Abort();
			}
		}
		stopThread = false;
		thread = new Thread(
			() => {
				Receive();
			}
		);
		thread.IsBackground = true;
		thread.Name = server.ToString();
		thread.Start();
	}

	public void StopThread() {
		if (thread != null) {
			stopThread = true;
			// Releases the receive loop's wait so it can see the stop flag.
			recManualEvent.Set();
		}
	}

	public void CloseConnect() {
		if (socket != null) {
			socket.Close();
		}
	}

	public void CloseConnectAndThread() {
		StopThread();
		CloseConnect();
	}

	// Closes the connection only when the ended socket is still the current one (Connect replaces it under this lock).
	private void CloseCurrent(Socket ended) {
		lock (connectLocker) {
			if (ended == socket) {
				CloseConnectAndThread();
			}
		}
	}

	public void ConnectAndStartThread(string ip, int port) {
		Connect(ip, port);
		NewThread();
	}

	public void ReConnect() {
		Connect(ip, port);
	}

	public void ReConnectAndStartThread() {
		ReConnect();
		NewThread();
	}

	public void Connect(string ip, int port) {
		try {
			lock (connectLocker) {
				if (socket  != null) {
					if (socket.Connected) {
						socket.Shutdown(SocketShutdown.Both);
					}
					socket.Close();
				}
				// A new socket is created on every connect.
				socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				pending = new byte[0];
			}
	        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, sendTimeout);
	        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, receiveTimeout);

			this.ip = ip;
			this.port = port;
			socket.Connect(ip, port);
		}
		catch (Exception e) {
			Debugger.Log("connect has exception: " + e.Message);
			// Code -1 makes NetThreadProcessor offer a reconnect.
			throw new ResponseException(-1, ip + ":" + port + ", 网络不给力，请检查网络连接。");
		}
	}
	
	public void Send(byte[] data) {
		try {
			sendManualEvent.Reset();

			// Reconnects to the last address before sending.
			if (!socket.Connected) {
				CloseConnect();
				StopThread();
				ConnectAndStartThread(this.ip, this.port);
			}
			// The length is cast to short, so payloads must fit in 32767 bytes. Bytes are reversed
			// into network order, e.g. 300 is sent as 0x01 0x2C.
			short len = (short)data.Length;
			byte[] lenByte = BitConverter.GetBytes(len);
            Array.Reverse(lenByte);
			byte[] s = new byte[lenByte.Length + data.Length];
			Array.Copy(lenByte, 0, s, 0, lenByte.Length);
			Array.Copy(data, 0, s, lenByte.Length, data.Length);

			socket.Send(s);
		}
		catch (Exception e) {
			Debug.Log(server + " send has exception: " + e.Message + ", " + e.StackTrace);
			throw new ResponseException(-2, ip + ":" + port + ", 网络不给力，发送数据失败。");
		}
	}

	private void SendCallback(IAsyncResult result) {
        Socket s = (Socket)result.AsyncState;
		try {
			s.EndSend(result);
		}
		catch (Exception) {
			sendSucc = false;
		}
		finally {
			sendManualEvent.Set();
		}
	}
	
	/// <summary>
	/// Issues one BeginReceive at a time and waits for its callback before the next.
	/// </summary>
	public void Receive() {
		// Keeps to the socket it started with: a thread a reconnect replaces never reads the new one.
		Socket current = socket;
		while (!stopThread) {
			try {
				recManualEvent.Reset();
				byte[] data = new byte[BUFF_SIZE];
				DataWrap dataWrap = new DataWrap(current, data);

				current.BeginReceive(data, 0, data.Length, 0, new AsyncCallback(ReceiveCallback), dataWrap);

				recManualEvent.WaitOne();
			}
			catch (Exception e) {
				// The thread ends; the next request finds no reply (-3) or no connection.
				Debug.Log(server + " receive has exception: " + e.Message);
				return;
			}
		}
	}
	
	private void ReceiveCallback(IAsyncResult result) {
		try {
			DataWrap dataWrap = (DataWrap)result.AsyncState;
			if (!dataWrap.Socket.Connected) {
				return;
			}
			int count = dataWrap.Socket.EndReceive(result);
			if (count > 0) {
				byte[] data = pending.Concat(dataWrap.Data.Take(count)).ToArray();
				count = data.Length;
				int startIndex = 0;
				List<byte[]> resultList = new List<byte[]>();
				// Splits the bytes into frames. An incomplete frame at the end is kept for the next
				// read; a non-positive length drops the rest.
				while (true) {
					byte[] lenByte = new byte[2];
					int endIndex = startIndex + 2;
					// Needs at least one byte past the header. endIndex == count means a bare
					// header, which is treated as incomplete.
					if (endIndex >= count) {
						break;
					}
					Array.Copy(data, startIndex, lenByte, 0, 2);
                    Array.Reverse(lenByte);
					short len = BitConverter.ToInt16(lenByte, 0);
					if (len > 0 && len <= count - endIndex) {
						byte[] bytes = new byte[len];
						Array.Copy(data, endIndex, bytes, 0, len);
                        resultList.Add(bytes);
						startIndex = endIndex + len;
					}
					else {
						startIndex = len > 0 ? startIndex : count;
						break;
					}
				}
				pending = data.Skip(startIndex).ToArray();
				foreach (byte[] bytes in resultList) {
					ResponseMsgProto.ResponseMsg respHead = ProtobufUtility.DeserializeProtobuf<ResponseMsgProto.ResponseMsg>(bytes);
					DataPackage dataPackage = new DataPackage(respHead.cmd, respHead.ret, bytes, string.Empty, respHead.seq);
					// A positive seq marks a reply to a request. Anything else is a push, queued
					// by cmd.
					if (dataPackage.seq > 0) {
						NetworkCommunicationMgr.INSTANCE.PutReceiveData(dataPackage);
					}
					else {
						NetworkCommunicationMgr.INSTANCE.PutServerPushData(dataPackage);
					}
				}
			}
			else {
				// The peer closed: stop receiving, so that the next Send reconnects.
				Debug.Log(ip + ":" + port + " Close connection");
				CloseCurrent(dataWrap.Socket);
			}
		}
		catch (Exception e) {
			Debugger.Log("ReceiveCallback has exception: " + e.Message + ", " + e.StackTrace);
			CloseCurrent(((DataWrap)result.AsyncState).Socket);
		}
		finally {
			// Always releases the receive loop, even after an error.
			recManualEvent.Set();
		}
	}
}
