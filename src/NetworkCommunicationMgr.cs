/*
 * Routes decoded frames from the receive threads to waiting callers. Replies (seq above zero) go
 * into a dictionary keyed by seq, and pushes go into one FIFO queue per command name. Getters wait
 * with Monitor on the same collection they read, and each Put pulses all waiters, who then recheck
 * their own key. The class also holds one NetworkCommunication per SERVER value and closes them
 * all on Clear.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;

/// <summary>
/// Pairs the socket a read was started on with its buffer. It is passed as the BeginReceive state,
/// so the callback knows which socket the bytes came from.
/// </summary>
public class DataWrap {
	private Socket socket;
	private byte[] data;
	public DataWrap(Socket socket, byte[] data) {
		this.socket = socket;
		this.data = data;
	}

	public Socket Socket {
		get {
			return socket;
		}
	}
	
	public byte[] Data {
		get {
			return data;
		}
	}
}

public class NetworkCommunicationMgr {
	private NetworkCommunicationMgr() {
		foreach (SERVER server in Enum.GetValues(typeof(SERVER))) {
			dict.Add(server, new NetworkCommunication(server));
		}
	}

	public static NetworkCommunicationMgr INSTANCE = new NetworkCommunicationMgr();

	private Dictionary<SERVER, NetworkCommunication> dict = new Dictionary<SERVER, NetworkCommunication>();
	public Dictionary<int, DataPackage> receiveDataDic = new Dictionary<int, DataPackage>();
	public Dictionary<string, Queue<DataPackage>> serverPushDatadic = new Dictionary<string, Queue<DataPackage>>();
	
	public NetworkCommunication GetNetworkCommunication(SERVER server) {
		return dict[server];
	}

	public void PutReceiveData(DataPackage dataPackage) {
		Monitor.Enter(receiveDataDic);
		try {
			if (dataPackage.seq > 0) {
				// Dictionary.Add throws on a seq that is already present, so a second reply with
				// the same seq fails until the first is taken.
				receiveDataDic.Add(dataPackage.seq, dataPackage);
				Monitor.PulseAll(receiveDataDic);
			}
		}
		finally {
			Monitor.Exit(receiveDataDic);
		}
	}

	public void PutServerPushData(DataPackage dataPackage) {
		Monitor.Enter(serverPushDatadic);
		try {
			Queue<DataPackage> queue = null;
			if (serverPushDatadic.ContainsKey(dataPackage.cmd)) {
				queue = serverPushDatadic[dataPackage.cmd];
			}
			else {
				queue = new Queue<DataPackage>();
				serverPushDatadic.Add(dataPackage.cmd, queue);
			}
			queue.Enqueue(dataPackage);
			Monitor.PulseAll(serverPushDatadic);
		}
		finally {
			Monitor.Exit(serverPushDatadic);
		}
	}

	/// <summary>
	/// Waits only for the time left: with 5000 ms and 3200 ms already spent, it waits 1800 more.
	/// Taking a reply removes it, so each reply is returned once. On timeout it returns null.
	/// </summary>
	public DataPackage GetDataPackage(int seq, int milliseconds) {
		Monitor.Enter(receiveDataDic);
		try {
			DateTime start = DateTime.Now;
			while (!receiveDataDic.ContainsKey(seq)) {
				DateTime now = DateTime.Now;
				TimeSpan timeSpan = now - start;
				int tmpTime = (int)timeSpan.TotalMilliseconds;
				if (tmpTime >= milliseconds) {
					if (receiveDataDic.ContainsKey(seq)) {
						break;
					}
					return null;
				}
				int t = milliseconds - tmpTime;
				Monitor.Wait(receiveDataDic, t);
			}
			DataPackage dataPackage = null;
			if (receiveDataDic.ContainsKey(seq)) {
				dataPackage = receiveDataDic[seq];
				receiveDataDic.Remove(seq);
			}
			return dataPackage;
		}
		finally {
			Monitor.Exit(receiveDataDic);
		}
	}

	public DataPackage GetServerPushDataPackage(string cmd, int milliseconds) {
		Monitor.Enter(serverPushDatadic);
		try {
			DateTime start = DateTime.Now;

			Queue<DataPackage> queue = null;
			if (serverPushDatadic.ContainsKey(cmd)) {
				queue =serverPushDatadic[cmd];
			}
			while (queue == null) {
				if (serverPushDatadic.ContainsKey(cmd)) {
					queue =serverPushDatadic[cmd];
					break;
				}
				DateTime now = DateTime.Now;
				TimeSpan timeSpan = now - start;
				int tmpTime = (int)timeSpan.TotalMilliseconds;
				if (tmpTime >= milliseconds) {
					return null;
				}
				int time = milliseconds - tmpTime;
				Monitor.Wait(serverPushDatadic, time);
			}
            if (queue == null) {
				return null;
			}
			// The budget is shared between both waits. With 3000 ms, of which 1000 went to waiting
			// for the queue to appear, DequeueBlock gets 2000. With a budget of 0 it never waits.
			int t2 = milliseconds - (int)(DateTime.Now - start).TotalMilliseconds;
			return DequeueBlock(serverPushDatadic, queue, t2);
		}
		finally {
			Monitor.Exit(serverPushDatadic);
		}
	}

	/// <summary>
	/// Callers must hold the monitor on monitorWaitObj, because Monitor.Wait releases and re-takes
	/// it. That object must also be the one PutServerPushData pulses.
	/// </summary>
	private DataPackage DequeueBlock(object monitorWaitObj, Queue<DataPackage> queue, int milliseconds) {
		DateTime start = DateTime.Now;
		while (queue.Count == 0) {
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = now - start;
			int tmpTime = (int)timeSpan.TotalMilliseconds;
			if (tmpTime >= milliseconds) {
				return null;
			}
			int time = milliseconds - tmpTime;
			Monitor.Wait(monitorWaitObj, time);
		}
		return queue.Dequeue();
	}

	/// <summary>
	/// Removes a stored reply by seq, for example one that arrived after GetDataPackage gave up.
	/// </summary>
	public void RemoveDataPackage(int seq) {
		Dictionary<int, DataPackage> dict = receiveDataDic;
        Monitor.Enter(dict);
		try {
			receiveDataDic.Remove(seq);
		}
		finally {
            Monitor.Exit(dict);
		}
	}

	/// <summary>
	/// Only closes the sockets and stops the receive threads. Stored replies and push queues stay.
	/// </summary>
	public void Clear() {
		foreach (KeyValuePair<SERVER, NetworkCommunication> keyValue in dict) {
			keyValue.Value.CloseConnectAndThread();
		}
	}
}
