/*
 * Defines the protobuf-net contract for one mail entry: seven optional fields, each bound to a
 * fixed wire tag and read and written through plain properties. Numbers are varint-encoded and
 * strings are length-delimited. A field equal to its DefaultValue is left out when serialising,
 * and on reading an absent field keeps its initial value, which matches that default. Unknown tags
 * read from the wire are kept in the extension object and written back out.
 */
using System.ComponentModel;
using ProtoBuf;

namespace PlayerProto
{
    [global::System.Serializable, ProtoContract(Name = @"PlayerMailMsg")]
    public class PlayerMailMsg : global::ProtoBuf.IExtensible
    {
        public PlayerMailMsg() { }

        private long _id = (long)0;
        /// <summary>
        /// Tags, not property names, identify fields on the wire. A property can be renamed freely,
        /// but changing a tag number breaks data already encoded.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _item_id = (int)0;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private int _amount = (int)0;
        /// <summary>
        /// Example: amount 300 is written as tag byte 0x18 (field 3, varint) followed by 0xAC 0x02.
        /// A negative amount, being TwosComplement, takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private long _time = (long)0;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }

        private int _type = (int)0;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The setter accepts null, and protobuf-net writes nothing for a null string, so a reader
        /// gets back the empty-string default.
        /// </summary>
        private string _from_player_id = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"from_player_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string from_player_id
        {
            get { return _from_player_id; }
            set { _from_player_id = value; }
        }

        private string _title = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
