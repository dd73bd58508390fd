/*
 * Carries a task's state as a protobuf-net contract on tags 1 to 4: task id and progress as varint
 * ints, a completion flag, and a 64-bit time. All four fields are optional and are dropped when
 * they hold their defaults, so a reader must treat a missing field as 0 or false. Unknown tags are
 * kept in the extension object.
 */
using System.ComponentModel;
using ProtoBuf;

namespace PlayerProto
{
    [global::System.Serializable, ProtoContract(Name = @"PlayerTaskMsg")]
    public class PlayerTaskMsg : global::ProtoBuf.IExtensible
    {
        public PlayerTaskMsg() { }

        private int _task_id = (int)0;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int task_id
        {
            get { return _task_id; }
            set { _task_id = value; }
        }

        private int _progress = (int)0;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// A bool is a one-byte varint, so true is written as 0x18 0x01. False is not written at
        /// all, because it equals the DefaultValue.
        /// </summary>
        private bool _is_complete = false;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"is_complete", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool is_complete
        {
            get { return _is_complete; }
            set { _is_complete = value; }
        }

        /// <summary>
        /// Kept as long so the full 64-bit range survives; copying it into an int field would
        /// truncate it.
        /// </summary>
        private long _time = (long)0;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
