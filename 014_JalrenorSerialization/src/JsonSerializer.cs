/*
 * Encodes a value as UTF-8 JSON text and decodes it back. The settings are built once for each
 * closed type T and shared by all its instances.
 */
using System.Text;
using Newtonsoft.Json;

namespace Jalrenor.Serialization;

/// <summary>JSON with the wire's settings (<see cref="JsonSettingsFactory"/>).</summary>
public class JsonSerializer<T> : ISerializer<T>
{
    private static readonly JsonSerializerSettings Settings = JsonSettingsFactory.Create();

    public byte[] Serialize(T value)
    {
        return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Settings));
    }

    public T Deserialize(byte[] data)
    {
        return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), Settings)!;
    }
}
