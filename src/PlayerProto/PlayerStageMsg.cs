/*
 * Encodes one stage result as a protobuf-net contract with three optional varint ints: stage_id on
 * tag 1, star on tag 2 and score on tag 3. Any field left at 0 is omitted, so an all-zero message
 * serialises to no bytes at all. Unknown tags survive a read and rewrite through the extension
 * object.
 */
using System.ComponentModel;
using ProtoBuf;

namespace PlayerProto
{
    [global::System.Serializable, ProtoContract(Name = @"PlayerStageMsg")]
    public class PlayerStageMsg : global::ProtoBuf.IExtensible
    {
        public PlayerStageMsg() { }

        private int _stage_id = (int)0;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }

        private int _star = (int)0;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }

        /// <summary>
        /// Example: score 150 encodes as 0x18, then 0x96 0x01.
        /// </summary>
        private int _score = (int)0;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
