/*
 * Defines protobuf-net contracts for a player record. PlayerMsg holds the profile, currencies,
 * scores, medals, progress markers and time values, plus repeated lists of items, cannons,
 * friends, mails, tasks and stages. PlayerCannonMsg and PlayerItemMsg are two of those list
 * element types, each a pair of required integers. Each property maps to the field number in its
 * ProtoMember attribute, and that number, not the name, identifies the field on the wire, so
 * existing numbers must not be reused or changed. Optional fields carry a DefaultValue that
 * matches their initializer, and every class keeps unknown fields through IExtensible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace PlayerProto
{
    /// <summary>
    /// ProtoContract's Name sets the message name protobuf-net uses for this type, and Serializable
    /// also allows .NET serialization.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PlayerMsg")]
    public class PlayerMsg : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor and then assigns
        /// each field present in the data. The initializers therefore supply the value of every
        /// absent field.
        /// </summary>
        public PlayerMsg() { }

        /// <summary>
        /// For optional fields, protobuf-net skips writing a value equal to DefaultValue, and
        /// reading leaves the initializer in place. The initializer and DefaultValue must therefore
        /// stay identical.
        /// </summary>
        private string _player_id = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }

        private string _name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// TwosComplement writes a plain varint, which is compact for small non-negative values. A
        /// negative value takes ten bytes because ZigZag encoding is not used.
        /// </summary>
        private int _sex = 0;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        /// <summary>
        /// level starts at 1 and its DefaultValue is also 1, so a level-1 player writes no level
        /// field and reads back as 1. If only the initializer were changed to 0, that player would
        /// be read back as 0.
        /// </summary>
        private int _level = (int)1;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)1)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        private int _live = (int)0;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"live", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int live
        {
            get { return _live; }
            set { _live = value; }
        }

        /// <summary>
        /// live_time and the other long time fields use the same varint encoding as the ints. This
        /// class fixes no unit for them.
        /// </summary>
        private long _live_time = (long)0;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"live_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long live_time
        {
            get { return _live_time; }
            set { _live_time = value; }
        }

        private int _gold = (int)0;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }

        /// <summary>
        /// diamond gives an explicit 0 as its DefaultValue instead of default(int). Both mean zero,
        /// so it behaves like gold.
        /// </summary>
        private int _diamond = (int)0;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"diamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        public int diamond
        {
            get { return _diamond; }
            set { _diamond = value; }
        }

        private int _score = (int)0;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        private int _max_score = (int)0;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"max_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int max_score
        {
            get { return _max_score; }
            set { _max_score = value; }
        }

        private long _score_time = (long)0;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"score_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long score_time
        {
            get { return _score_time; }
            set { _score_time = value; }
        }

        private int _gold_medal = (int)0;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"gold_medal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int gold_medal
        {
            get { return _gold_medal; }
            set { _gold_medal = value; }
        }

        private int _silver_medal = (int)0;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"silver_medal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int silver_medal
        {
            get { return _silver_medal; }
            set { _silver_medal = value; }
        }

        private int _cu_medal = (int)0;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"cu_medal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int cu_medal
        {
            get { return _cu_medal; }
            set { _cu_medal = value; }
        }

        /// <summary>
        /// cur_cannonId defaults to 0, so a zero id is never written and an absent field reads as
        /// 0.
        /// </summary>
        private int _cur_cannonId = (int)0;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"cur_cannonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        public int cur_cannonId
        {
            get { return _cur_cannonId; }
            set { _cur_cannonId = value; }
        }

        /// <summary>
        /// Repeated fields are getter-only lists. protobuf-net adds decoded elements to the
        /// existing list, so deserializing into an instance that already holds entries, as a merge
        /// does, appends to the list instead of replacing it.
        /// </summary>
        private readonly List<PlayerItemMsg> _playerItemMsgs = new List<PlayerItemMsg>();
        [global::ProtoBuf.ProtoMember(16, Name = @"playerItemMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerItemMsg> playerItemMsgs
        {
            get { return _playerItemMsgs; }
        }

        /// <summary>
        /// Each PlayerCannonMsg element is written as its own length-prefixed submessage under
        /// field 17, in list order.
        /// </summary>
        private readonly List<PlayerCannonMsg> _playerCannonMsgs = new List<PlayerCannonMsg>();
        [global::ProtoBuf.ProtoMember(17, Name = @"playerCannonMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerCannonMsg> playerCannonMsgs
        {
            get { return _playerCannonMsgs; }
        }

        /// <summary>
        /// An empty list writes nothing for field 18 and reads back empty. The list is created once
        /// with the object, so it is never null.
        /// </summary>
        private readonly List<PlayerFriendMsg> _playerFriendMsgs = new List<PlayerFriendMsg>();
        [global::ProtoBuf.ProtoMember(18, Name = @"playerFriendMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerFriendMsg> playerFriendMsgs
        {
            get { return _playerFriendMsgs; }
        }

        /// <summary>
        /// exp is declared after the list fields. Only the field number, 19, identifies it, not its
        /// position in the class.
        /// </summary>
        private int _exp = (int)0;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        /// <summary>
        /// Booleans are encoded as a varint 0 or 1. False matches the default, so only true is
        /// written.
        /// </summary>
        private bool _open_live_send = false;
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"open_live_send", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool open_live_send
        {
            get { return _open_live_send; }
            set { _open_live_send = value; }
        }

        private long _daily_reward_time = (long)0;
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"daily_reward_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long daily_reward_time
        {
            get { return _daily_reward_time; }
            set { _daily_reward_time = value; }
        }

        private int _daily_reward_id = (int)0;
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"daily_reward_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int daily_reward_id
        {
            get { return _daily_reward_id; }
            set { _daily_reward_id = value; }
        }

        private long _week_rank_reward_time = (long)0;
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"week_rank_reward_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long week_rank_reward_time
        {
            get { return _week_rank_reward_time; }
            set { _week_rank_reward_time = value; }
        }

        /// <summary>
        /// The same rule applies here: a record without field 24 reads as false.
        /// </summary>
        private bool _guide_done = false;
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"guide_done", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool guide_done
        {
            get { return _guide_done; }
            set { _guide_done = value; }
        }

        private long _register_time = (long)0;
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"register_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long register_time
        {
            get { return _register_time; }
            set { _register_time = value; }
        }

        /// <summary>
        /// Mail and task lists take field numbers 26 and 27, between scalar fields. A new field
        /// must take the next unused number, which here is 37.
        /// </summary>
        private readonly List<PlayerMailMsg> _playerMailMsgs = new List<PlayerMailMsg>();
        [global::ProtoBuf.ProtoMember(26, Name = @"playerMailMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerMailMsg> playerMailMsgs
        {
            get { return _playerMailMsgs; }
        }

        private readonly List<PlayerTaskMsg> _playerTaskMsgs = new List<PlayerTaskMsg>();
        [global::ProtoBuf.ProtoMember(27, Name = @"playerTaskMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerTaskMsg> playerTaskMsgs
        {
            get { return _playerTaskMsgs; }
        }

        /// <summary>
        /// This flag is independent of the friend list; setting it does not fill or clear
        /// playerFriendMsgs.
        /// </summary>
        private bool _is_loaded_friends = false;
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"is_loaded_friends", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool is_loaded_friends
        {
            get { return _is_loaded_friends; }
            set { _is_loaded_friends = value; }
        }

        /// <summary>
        /// head_img and platform_id have the same default as their initializer, so each is written
        /// only when it differs from that default.
        /// </summary>
        private string _head_img = "";
        [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"head_img", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string head_img
        {
            get { return _head_img; }
            set { _head_img = value; }
        }

        private string _platform_id = "";
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"platform_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string platform_id
        {
            get { return _platform_id; }
            set { _platform_id = value; }
        }

        /// <summary>
        /// daily_score and daily_score_time are separate from score and score_time. Nothing in this
        /// class links them or resets them.
        /// </summary>
        private int _daily_score = (int)0;
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"daily_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        public int daily_score
        {
            get { return _daily_score; }
            set { _daily_score = value; }
        }

        private long _daily_score_time = (long)0;
        [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name = @"daily_score_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long daily_score_time
        {
            get { return _daily_score_time; }
            set { _daily_score_time = value; }
        }

        /// <summary>
        /// Stage entries under field 33 are appended in order, like the other lists.
        /// </summary>
        private readonly List<PlayerStageMsg> _playerStageMsgs = new List<PlayerStageMsg>();
        [global::ProtoBuf.ProtoMember(33, Name = @"playerStageMsgs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerStageMsg> playerStageMsgs
        {
            get { return _playerStageMsgs; }
        }

        /// <summary>
        /// max_chapter_id and max_stage_id default to 0, which is also what a record lacking fields
        /// 34 and 35 reads as.
        /// </summary>
        private int _max_chapter_id = (int)0;
        [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name = @"max_chapter_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        public int max_chapter_id
        {
            get { return _max_chapter_id; }
            set { _max_chapter_id = value; }
        }

        private int _max_stage_id = (int)0;
        [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name = @"max_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        public int max_stage_id
        {
            get { return _max_stage_id; }
            set { _max_stage_id = value; }
        }

        private bool _can_get_daily_reward = false;
        [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name = @"can_get_daily_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool can_get_daily_reward
        {
            get { return _can_get_daily_reward; }
            set { _can_get_daily_reward = value; }
        }
        /// <summary>
        /// Holds fields whose numbers this class does not declare, so data written under a contract
        /// with more fields survives a read and write through this class.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This explicit interface method lets protobuf-net fetch the store. The store is created
        /// only when createIfMissing is true, so messages without unknown fields allocate nothing
        /// extra.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Cannon entry of playerCannonMsgs. Both fields are required, so they are written even when
    /// zero, and they have no DefaultValue.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PlayerCannonMsg")]
    public class PlayerCannonMsg : global::ProtoBuf.IExtensible
    {
        public PlayerCannonMsg() { }

        /// <summary>
        /// With no initializer, an instance created in code has cannon_id 0 until it is set.
        /// </summary>
        private int _cannon_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cannon_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cannon_id
        {
            get { return _cannon_id; }
            set { _cannon_id = value; }
        }

        /// <summary>
        /// This level is field 2 of the cannon message and is separate from PlayerMsg.level.
        /// </summary>
        private int _level;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Item entry of playerItemMsgs, pairing an item id with a count.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PlayerItemMsg")]
    public class PlayerItemMsg : global::ProtoBuf.IExtensible
    {
        public PlayerItemMsg() { }

        private int _item_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        /// <summary>
        /// amount is a signed int with TwosComplement encoding, so a negative count would be
        /// written as a ten-byte varint.
        /// </summary>
        private int _amount;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        /// <summary>
        /// The same unknown-field store as in PlayerMsg, kept separately for each item entry.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
