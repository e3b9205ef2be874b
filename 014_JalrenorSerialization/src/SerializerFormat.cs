/*
 * The wire formats a serializer can be created for.
 */
namespace Jalrenor.Serialization;

public enum SerializerFormat
{
    Protobuf,
    Json
}
