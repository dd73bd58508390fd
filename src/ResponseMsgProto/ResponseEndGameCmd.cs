/*
 * Declares ResponseEndGameCmd, a protobuf-net contract with fourteen tagged fields mixing ints,
 * flags and two repeated lists. Every scalar and bool is optional with a default of 0 or false, so
 * those values are not written and a missing field decodes to the same default. A reader therefore
 * cannot tell an omitted score from a score of 0. Both lists are read-only and start empty, and
 * unknown tags are kept in the extension object for re-encoding.
 */
namespace ResponseMsgProto {
  /// <summary>
  /// Tags run from 1 to 14 with no gaps. New fields need unused numbers, and existing fields must
  /// keep theirs to stay readable by the peer.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseEndGameCmd")]
  public class ResponseEndGameCmd : global::ProtoBuf.IExtensible {
    public ResponseEndGameCmd() {}
    
    private bool _is_historymaxscore = default(bool);
    /// <summary>
    /// Bools use the Default format, a one-byte varint of 0 or 1 after the tag; false is the
    /// default and is skipped on write.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"is_historymaxscore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_historymaxscore
    {
      get { return _is_historymaxscore; }
      set { _is_historymaxscore = value; }
    }
    private bool _is_weekmaxscore = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"is_weekmaxscore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_weekmaxscore
    {
      get { return _is_weekmaxscore; }
      set { _is_weekmaxscore = value; }
    }
    private int _score = default(int);
    /// <summary>
    /// score, level, gold and exp share this layout: optional varint ints where a negative value
    /// costs ten bytes and 0 is omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int score
    {
      get { return _score; }
      set { _score = value; }
    }
    private int _level = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private bool _is_upgrade = default(bool);
    /// <summary>
    /// is_upgrade is a flag of its own; the contract does not derive it from level or any other
    /// field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"is_upgrade", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_upgrade
    {
      get { return _is_upgrade; }
      set { _is_upgrade = value; }
    }
    private int _gold = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int gold
    {
      get { return _gold; }
      set { _gold = value; }
    }
    private int _exp = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    /// <summary>
    /// Tags 8 and 9 are repeated nested messages. Each entry is written as its own length-delimited
    /// record in list order, and decoding appends to the list created here.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerFriendScoreMsg> _player_friend_score_msgs = new global::System.Collections.Generic.List<PlayerProto.PlayerFriendScoreMsg>();
    [global::ProtoBuf.ProtoMember(8, Name=@"player_friend_score_msgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerFriendScoreMsg> player_friend_score_msgs
    {
      get { return _player_friend_score_msgs; }
    }
  
    private readonly global::System.Collections.Generic.List<PlayerProto.PlayerItemMsg> _reward_item_msgs = new global::System.Collections.Generic.List<PlayerProto.PlayerItemMsg>();
    [global::ProtoBuf.ProtoMember(9, Name=@"reward_item_msgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProto.PlayerItemMsg> reward_item_msgs
    {
      get { return _reward_item_msgs; }
    }
  
    private int _add_exp = default(int);
    /// <summary>
    /// add_exp sits at tag 10, apart from exp at tag 7; both are independent optional ints.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"add_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int add_exp
    {
      get { return _add_exp; }
      set { _add_exp = value; }
    }
    private int _precent = default(int);
    /// <summary>
    /// The member is named precent in both C# and the contract Name. Renaming the property does not
    /// change the wire format as long as tag 11 stays.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"precent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int precent
    {
      get { return _precent; }
      set { _precent = value; }
    }
    private bool _is_dailymaxscore = default(bool);
    /// <summary>
    /// is_dailymaxscore uses tag 12, while the other max-score flags use tags 1 and 2, so tag order
    /// does not follow grouping by meaning.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"is_dailymaxscore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_dailymaxscore
    {
      get { return _is_dailymaxscore; }
      set { _is_dailymaxscore = value; }
    }
    private int _stage_id = default(int);
    /// <summary>
    /// stage_id and star hold the last two tags; like the rest, they read back as 0 when absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int stage_id
    {
      get { return _stage_id; }
      set { _stage_id = value; }
    }
    private int _star = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int star
    {
      get { return _star; }
      set { _star = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
