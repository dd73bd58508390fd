/*
 * Declares the protobuf-net contracts for client requests. The generic envelope names a command by
 * string, numbers it, and holds that command's own message as opaque bytes; the other two types
 * are the bodies of the login and add-friend commands. A body is serialised on its own and its
 * bytes are placed in the envelope's msg. Reading therefore takes two decodes: first the envelope,
 * then msg as the body type that matches cmd.
 */
namespace RequestMsgProto {
  /// <summary>
  /// Envelope of every TCP frame the client sends; msg holds the command's own message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestMsg")]
  public class RequestMsg : global::ProtoBuf.IExtensible {
    public RequestMsg() {}
    
    private string _cmd = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cmd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string cmd
    {
      get { return _cmd; }
      set { _cmd = value; }
    }
    /// <summary>
    /// Like every field here, seq is optional, so a seq of 0 is never written and cannot be told
    /// apart from an absent one. Note that ResponseMsg reserves 0 for pushes.
    /// </summary>
    private int _seq = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"seq", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int seq
    {
      get { return _seq; }
      set { _seq = value; }
    }
    /// <summary>
    /// The bytes go onto the wire as-is behind a length prefix. Their message type is not recorded
    /// anywhere, so it must be inferred from cmd.
    /// </summary>
    private byte[] _msg = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
  
  /// <summary>
  /// Login body carrying the player id and the game auth string. Both are optional, so an empty
  /// value and an absent one both decode as the empty string.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestLoginCmd")]
  public class RequestLoginCmd : global::ProtoBuf.IExtensible {
    public RequestLoginCmd() {}
    
    private string _player_id = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string player_id
    {
      get { return _player_id; }
      set { _player_id = value; }
    }
    private string _game_auth = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"game_auth", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string game_auth
    {
      get { return _game_auth; }
      set { _game_auth = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Add-friend body naming the target player by id on tag 1. An empty id is omitted from the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestAddFriendCmd")]
  public class RequestAddFriendCmd : global::ProtoBuf.IExtensible {
    public RequestAddFriendCmd() {}
    
    private string _friend_id = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friend_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string friend_id
    {
      get { return _friend_id; }
      set { _friend_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
