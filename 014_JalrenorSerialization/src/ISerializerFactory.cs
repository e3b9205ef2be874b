/*
 * Gives a serializer for T, in protobuf unless JSON is asked for.
 */
namespace Jalrenor.Serialization;

public interface ISerializerFactory
{
    ISerializer<T> Create<T>(SerializerFormat format = SerializerFormat.Protobuf);
}
