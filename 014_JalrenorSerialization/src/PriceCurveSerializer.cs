using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Serialization;

public class PriceCurveSerializer : ISerializer<PriceCurve>
{
    public byte[] Serialize(PriceCurve value)
    {
        return ToProto(value).ToByteArray();
    }

    public PriceCurve Deserialize(byte[] data)
    {
        return FromProto(PriceCurveProto.Parser.ParseFrom(data));
    }

    internal static PriceCurveProto ToProto(PriceCurve curve)
    {
        return new PriceCurveProto
        {
            Id = curve.Id,
            Timestamp = ToTimestamp(curve.Timestamp)
        };
    }

    internal static PriceCurve FromProto(PriceCurveProto proto)
    {
        return new PriceCurve
        {
            Id = proto.Id,
            Timestamp = proto.Timestamp?.ToDateTime() ?? default
        };
    }

    /// <summary>
    /// Protobuf timestamps are UTC; a local or unspecified time is converted first.
    /// </summary>
    internal static Timestamp ToTimestamp(DateTime value)
    {
        return Timestamp.FromDateTime(value.Kind == DateTimeKind.Utc ? value : value.ToUniversalTime());
    }
}
