/*
 * Converts protobuf-net contract objects to and from bare byte arrays through an in-memory stream,
 * with no length prefix or envelope.
 */
using System.IO;

public static class ProtobufUtility
{
	public static byte[] SerializeProtobuf<T>(T obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			ProtoBuf.Serializer.Serialize(stream, obj);
			return stream.ToArray();
		}
	}

	public static T DeserializeProtobuf<T>(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			return ProtoBuf.Serializer.Deserialize<T>(stream);
		}
	}
}
