/*
 * A protobuf-net contract for a friend's score entry: player id, name and current cannon id on
 * fields 1 to 3, the same as PlayerFriendMsg, with score in place of total_star on field 4.
 * Because both messages carry an int on field 4, bytes written as one message read back as the
 * other with total_star and score swapped for each other. A field left at its DefaultValue can be
 * left out, and a reader then gets the empty string or 0.
 */
using System.ComponentModel;
using ProtoBuf;

namespace PlayerProto
{
    [global::System.Serializable, ProtoContract(Name = @"PlayerFriendScoreMsg")]
    public class PlayerFriendScoreMsg : global::ProtoBuf.IExtensible
    {
        public PlayerFriendScoreMsg() { }

        private string _player_id = "";
        /// <summary>
        /// The Name matters only for schema output; only the number 1 is written.
        /// </summary>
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

        private int _cur_cannonId = (int)0;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cur_cannonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int cur_cannonId
        {
            get { return _cur_cannonId; }
            set { _cur_cannonId = value; }
        }

        private int _score = (int)0;
        /// <summary>
        /// Field 4 carries the score as a varint; a negative score takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        /// <summary>
        /// Holds fields this contract does not know, so reading a message and writing it out again
        /// keeps them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
