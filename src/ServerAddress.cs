/*
 * An immutable host and port pair whose ToString gives them as {ip:port}.
 */
using System;

public class ServerAddress {
	private string ip;
	private int port;

	public ServerAddress(string ip, int port) {
		this.ip = ip;
		this.port = port;
	}

	public string Ip {
		get {
			return ip;
		}
	}
	
	public int Port {
		get {
			return port;
		}
	}

	public override String ToString() {
		return "{" + ip + ":" + port + "}";
	}
}
