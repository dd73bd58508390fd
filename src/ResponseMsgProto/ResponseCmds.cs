/*
 * Declares protobuf-net message contracts. In each one, ProtoMember maps a property to a wire tag,
 * so the tag numbers, not the C# names, must match the peer's schema. Repeated fields are
 * read-only lists created with the instance; they are empty rather than null when a message
 * carries none, and the deserializer appends to them. Optional scalars carry DefaultValue(0), so a
 * zero is not written and an absent field reads back as 0. Every class keeps unrecognised fields
 * in its own extension object.
 */
namespace ResponseMsgProto {
  /// <summary>
  /// Carries PlayerMailMsg entries under tag 1. An empty list after decoding may mean the sender
  /// had no entries or left the field out; the two cannot be told apart.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseQueryMailCmd")]
  public class ResponseQueryMailCmd : global::ProtoBuf.IExtensible {
    public ResponseQueryMailCmd() {}
    
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerMailMsg> _playerMailMsgs = new global::System.Collections.Generic.List<PlayerProto.PlayerMailMsg>();
    /// <summary>
    /// The Name only labels the member; only the tag number 1 appears in the encoded bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"playerMailMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerMailMsg> playerMailMsgs
    {
      get { return _playerMailMsgs; }
    }
  
    /// <summary>
    /// Holds fields whose tags this contract does not know, so data from a newer schema survives a
    /// decode and re-encode. GetExtensionObject creates the holder only when createIfMissing is
    /// true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a repeated list of ReceiveMailItem under tag 1 with a required mail_count under tag 2.
  /// Nothing in the contract ties mail_count to the list's length.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseReceiveMailCmd")]
  public class ResponseReceiveMailCmd : global::ProtoBuf.IExtensible {
    public ResponseReceiveMailCmd() {}
    
    private readonly global::System.Collections.Generic.List<ReceiveMailItem> _receiveMailItems = new global::System.Collections.Generic.List<ReceiveMailItem>();
    [global::ProtoBuf.ProtoMember(1, Name=@"receiveMailItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ReceiveMailItem> receiveMailItems
    {
      get { return _receiveMailItems; }
    }
  
    private int _mail_count;
    /// <summary>
    /// IsRequired makes the serializer always write mail_count, even when it is 0, unlike the
    /// optional scalars elsewhere in this file.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mail_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mail_count
    {
      get { return _mail_count; }
      set { _mail_count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Nested item type for ResponseReceiveMailCmd. Both fields are required, so a value of 0 is
  /// still sent on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReceiveMailItem")]
  public class ReceiveMailItem : global::ProtoBuf.IExtensible {
    public ReceiveMailItem() {}

    private int _item_id;
    /// <summary>
    /// TwosComplement encodes the int as a plain varint: 100 takes one byte and 300 takes two,
    /// while any negative value takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_id
    {
      get { return _item_id; }
      set { _item_id = value; }
    }
    private int _amount;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries PlayerTaskMsg entries under tag 1, each encoded as a length-delimited nested message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseQueryRewardCmd")]
  public class ResponseQueryRewardCmd : global::ProtoBuf.IExtensible {
    public ResponseQueryRewardCmd() {}
    
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerTaskMsg> _playerTaskMsgs = new global::System.Collections.Generic.List<PlayerProto.PlayerTaskMsg>();
    [global::ProtoBuf.ProtoMember(1, Name=@"playerTaskMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerTaskMsg> playerTaskMsgs
    {
      get { return _playerTaskMsgs; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Returns a list of PlayerItemMsg under tag 1 and at most one PlayerTaskMsg under tag 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseReceiveRewardCmd")]
  public class ResponseReceiveRewardCmd : global::ProtoBuf.IExtensible {
    public ResponseReceiveRewardCmd() {}
    
    /// <summary>
    /// Each PlayerItemMsg is written as its own length-delimited entry under tag 1, in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerItemMsg> _receiveRewardItems = new global::System.Collections.Generic.List<PlayerProto.PlayerItemMsg>();
    [global::ProtoBuf.ProtoMember(1, Name=@"receiveRewardItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerItemMsg> receiveRewardItems
    {
      get { return _receiveRewardItems; }
    }
  
    /// <summary>
    /// Starts as null and stays null when tag 2 is absent, and a null value is not written. Code
    /// reading newPlayerTask must therefore check for null before use.
    /// </summary>
    private PlayerProto.PlayerTaskMsg _newPlayerTask = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"newPlayerTask", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerProto.PlayerTaskMsg newPlayerTask
    {
      get { return _newPlayerTask; }
      set { _newPlayerTask = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// All four fields are optional ints with default 0, and a zero is not encoded. A decoded 0 in
  /// item_id, amount, daily_reward_id or cannon_id may therefore be an explicit 0 or a missing
  /// field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseReceiveDailyRewardCmd")]
  public class ResponseReceiveDailyRewardCmd : global::ProtoBuf.IExtensible {
    public ResponseReceiveDailyRewardCmd() {}
    
    private int _item_id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int item_id
    {
      get { return _item_id; }
      set { _item_id = value; }
    }
    private int _amount = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    private int _daily_reward_id = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"daily_reward_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int daily_reward_id
    {
      get { return _daily_reward_id; }
      set { _daily_reward_id = value; }
    }
    private int _cannon_id = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cannon_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int cannon_id
    {
      get { return _cannon_id; }
      set { _cannon_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Holds two lists of the same PlayerFriendMsg type, told apart only by tag: 1 for
  /// player_friend_msgs and 2 for sport_friend_msgs. Swapping the tag numbers would swap the lists
  /// on decode.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseQueryRankCmd")]
  public class ResponseQueryRankCmd : global::ProtoBuf.IExtensible {
    public ResponseQueryRankCmd() {}
    
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerFriendMsg> _player_friend_msgs = new global::System.Collections.Generic.List<PlayerProto.PlayerFriendMsg>();
    [global::ProtoBuf.ProtoMember(1, Name=@"player_friend_msgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerFriendMsg> player_friend_msgs
    {
      get { return _player_friend_msgs; }
    }
  
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerFriendMsg> _sport_friend_msgs = new global::System.Collections.Generic.List<PlayerProto.PlayerFriendMsg>();
    [global::ProtoBuf.ProtoMember(2, Name=@"sport_friend_msgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerFriendMsg> sport_friend_msgs
    {
      get { return _sport_friend_msgs; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Both gold and rank are optional and default to 0, so a response that omits rank decodes the
  /// same as one with rank 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseReceiveRankRewardCmd")]
  public class ResponseReceiveRankRewardCmd : global::ProtoBuf.IExtensible {
    public ResponseReceiveRankRewardCmd() {}
    
    private int _gold = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int gold
    {
      get { return _gold; }
      set { _gold = value; }
    }
    private int _rank = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Sends item_ids and amounts as two separate repeated int fields. The contract keeps no link
  /// between their lengths or positions, so any pairing by index is up to the code that builds or
  /// reads them.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseUseItemCmd")]
  public class ResponseUseItemCmd : global::ProtoBuf.IExtensible {
    public ResponseUseItemCmd() {}
    
    private readonly global::System.Collections.Generic.List<int> _item_ids = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Without IsPacked, each integer is written as its own tagged varint: three ids become three
    /// tag-plus-value pairs rather than one length-prefixed block.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"item_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> item_ids
    {
      get { return _item_ids; }
    }
  
    private readonly global::System.Collections.Generic.List<int> _amounts = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"amounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> amounts
    {
      get { return _amounts; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries PlayerFriendScoreMsg entries under tag 1, plus optional total_page and page_num, which
  /// read as 0 when the sender leaves them out.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseQueryOverScoreCmd")]
  public class ResponseQueryOverScoreCmd : global::ProtoBuf.IExtensible {
    public ResponseQueryOverScoreCmd() {}
    
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerFriendScoreMsg> _over_scores = new global::System.Collections.Generic.List<PlayerProto.PlayerFriendScoreMsg>();
    [global::ProtoBuf.ProtoMember(1, Name=@"over_scores", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerFriendScoreMsg> over_scores
    {
      get { return _over_scores; }
    }
  
    private int _total_page = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"total_page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int total_page
    {
      get { return _total_page; }
      set { _total_page = value; }
    }
    private int _page_num = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"page_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int page_num
    {
      get { return _page_num; }
      set { _page_num = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Has the same tags and types as ResponseUseItemCmd, so bytes of one decode as the other; only
  /// the contract name differs, and that name is not on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseAddItemCmd")]
  public class ResponseAddItemCmd : global::ProtoBuf.IExtensible {
    public ResponseAddItemCmd() {}
    
    private readonly global::System.Collections.Generic.List<int> _item_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"item_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> item_ids
    {
      get { return _item_ids; }
    }
  
    private readonly global::System.Collections.Generic.List<int> _amounts = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"amounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> amounts
    {
      get { return _amounts; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
