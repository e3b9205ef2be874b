/*
 * Writes a concrete tenor value type as a bare JSON value and reads it back to the type the
 * property asks for. Read is internal so that TenorKindJsonConverter can rebuild a tenor from its
 * Kind and Value. Nullable tenors are handled by unwrapping Nullable<T> both in CanConvert and in
 * ReadJson, and a JSON null maps to null on both sides.
 */
using System.Globalization;
using Jalrenor.DataContracts;
using Newtonsoft.Json;

namespace Jalrenor.Serialization;

/// <summary>
/// Concrete tenors on the wire: MonthlyTenor as the number yyyyMM, DailyTenor and WeeklyTenor as
/// "yyyy-MM-dd", QuarterlyTenor and AnnualTenor as their Key.
/// </summary>
public class TenorJsonConverter : JsonConverter
{
    private const string DateFormat = "yyyy-MM-dd";

    public override bool CanConvert(Type objectType)
    {
        var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
        // Only struct tenors match here. A member typed as the ITenor interface is left to
        // TenorKindJsonConverter, whose CanConvert takes exactly typeof(ITenor).
        return type.IsValueType && typeof(ITenor).IsAssignableFrom(type);
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        switch (value)
        {
            case null:
                writer.WriteNull();
                break;
            case MonthlyTenor monthly:
                writer.WriteValue(monthly.ConvertToInt());
                break;
            case DailyTenor daily:
                writer.WriteValue(daily.Date.ToString(DateFormat, CultureInfo.InvariantCulture));
                break;
            case WeeklyTenor weekly:
                writer.WriteValue(weekly.Date.ToString(DateFormat, CultureInfo.InvariantCulture));
                break;
            default:
                writer.WriteValue(((ITenor)value).Key);
                break;
        }
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }

        // The target type, unwrapped from Nullable, picks how the scalar in reader.Value is
        // parsed.
        return Read(reader.Value!, Nullable.GetUnderlyingType(objectType) ?? objectType);
    }

    internal static ITenor Read(object value, Type tenorType)
    {
        // Convert.ToInt32 takes the long that Json.NET reads for an integer; e.g. 202403 becomes
        // MonthlyTenor(202403). A value beyond the int range throws OverflowException.
        if (tenorType == typeof(MonthlyTenor)) return new MonthlyTenor(Convert.ToInt32(value, CultureInfo.InvariantCulture));
        if (tenorType == typeof(DailyTenor)) return new DailyTenor(ReadDate(value));
        if (tenorType == typeof(WeeklyTenor)) return new WeeklyTenor(ReadDate(value));
        // Any other type goes by its key. When CreateFromKey returns null, a
        // JsonSerializationException is thrown that names the target type.
        return TenorConverter.CreateFromKey(value.ToString())
               ?? throw new JsonSerializationException($"'{value}' is not a {tenorType.Name}");
    }

    /// <summary>
    /// The reader may already have turned the date string into a DateTime.
    /// </summary>
    private static DateTime ReadDate(object value) =>
        value is DateTime date ? date : DateTime.ParseExact(value.ToString()!, DateFormat, CultureInfo.InvariantCulture);
}
