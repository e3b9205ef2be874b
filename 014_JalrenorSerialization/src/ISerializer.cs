/*
 * Turns a value of T into bytes and back again.
 */
namespace Jalrenor.Serialization;

public interface ISerializer<T>
{
    byte[] Serialize(T value);
    T Deserialize(byte[] data);
}
