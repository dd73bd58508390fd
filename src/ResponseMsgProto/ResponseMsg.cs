/*
 * Declares the protobuf-net envelope for server frames: the command name, a result code, the
 * sequence number, and the command's message as opaque bytes, on tags 1 to 4. Each field is
 * optional and dropped at its default. A frame with ret 0, seq 0 and no msg therefore carries only
 * its cmd.
 */
namespace ResponseMsgProto {
  /// <summary>
  /// Envelope of every TCP frame from the server: a reply carries the request's seq, a push seq 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseMsg")]
  public class ResponseMsg : global::ProtoBuf.IExtensible {
    public ResponseMsg() {}
    
    private string _cmd = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cmd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string cmd
    {
      get { return _cmd; }
      set { _cmd = value; }
    }
    /// <summary>
    /// ret takes tag 2 here, which pushes seq to tag 3 and msg to tag 4. Because the layouts
    /// differ, decoding a ResponseMsg as a RequestMsg would misplace both seq and msg.
    /// </summary>
    private int _ret = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ret
    {
      get { return _ret; }
      set { _ret = value; }
    }
    private int _seq = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"seq", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int seq
    {
      get { return _seq; }
      set { _seq = value; }
    }
    private byte[] _msg = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] msg
    {
      get { return _msg; }
      set { _msg = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
