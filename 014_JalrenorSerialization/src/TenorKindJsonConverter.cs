/*
 * Wraps a tenor in a Kind and Value object for members typed as the ITenor interface, so that
 * reading knows which concrete type to build. The Value part is written through TenorJsonConverter
 * and read back through its Read method.
 */
using Jalrenor.DataContracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jalrenor.Serialization;

/// <summary>
/// A member typed <see cref="ITenor"/> on the wire: { "Kind": "M"|"D"|"W"|"Q"|"A", "Value": the tenor
/// as <see cref="TenorJsonConverter"/> writes it }.
/// </summary>
public class TenorKindJsonConverter : JsonConverter
{
    private static readonly TenorJsonConverter TenorConverter = new();

    /// <summary>
    /// Each kind letter maps to one concrete tenor type. Writing looks the table up by type, and
    /// reading looks it up by letter.
    /// </summary>
    private static readonly Dictionary<string, Type> KindTypes = new()
    {
        ["M"] = typeof(MonthlyTenor),
        ["D"] = typeof(DailyTenor),
        ["W"] = typeof(WeeklyTenor),
        ["Q"] = typeof(QuarterlyTenor),
        ["A"] = typeof(AnnualTenor)
    };

    public override bool CanConvert(Type objectType) => objectType == typeof(ITenor);

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }

        writer.WriteStartObject();
        writer.WritePropertyName("Kind");
        // First throws InvalidOperationException for a tenor type that is not in the table.
        writer.WriteValue(KindTypes.First(kind => kind.Value == value.GetType()).Key);
        writer.WritePropertyName("Value");
        TenorConverter.WriteJson(writer, value, serializer);
        writer.WriteEndObject();
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }

        var tenor = JObject.Load(reader);
        var kind = (string?)tenor["Kind"] ?? throw new JsonSerializationException("Tenor without Kind");
        // The scalar under Value is handed to Read, just as TenorJsonConverter.ReadJson passes
        // reader.Value.
        var value = ((JValue)tenor["Value"]!).Value!;
        // An unknown Kind letter throws KeyNotFoundException from the dictionary lookup.
        return TenorJsonConverter.Read(value, KindTypes[kind]);
    }
}
