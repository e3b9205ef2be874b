using System.Text;
using Newtonsoft.Json;

namespace Jalrenor.Serialization;

public class JsonSerializer<T> : ISerializer<T>
{
    public byte[] Serialize(T value)
    {
        return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
    }

    public T Deserialize(byte[] data)
    {
        return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
    }
}
