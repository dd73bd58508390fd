/// <summary>
/// One received frame: command name, result code, raw protobuf bytes, message text and sequence
/// number.
/// </summary>
public class DataPackage {
	public string cmd;
	public byte[] bytes;
	public int ret;
	public string retMsg;
	public int seq;

	public DataPackage(string cmd, int ret, byte[] bytes, string retMsg, int seq) {
		this.cmd = cmd;
		this.ret = ret;
		this.bytes = bytes;
		this.retMsg = retMsg;
		this.seq = seq;
	}
}
