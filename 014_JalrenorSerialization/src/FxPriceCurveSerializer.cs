/*
 * Converts an FX price curve to and from its protobuf message. Serialize and Deserialize wrap the
 * internal ToProto and FromProto, and MarketDataUpdateSerializer also calls these for each FX
 * curve of an update. Timestamps go through PriceCurveSerializer.ToTimestamp, and the monthly
 * prices go through TenorPricesMapper.
 */
using Google.Protobuf;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Serialization;

public class FxPriceCurveSerializer : ISerializer<FxPriceCurve>
{
    public byte[] Serialize(FxPriceCurve value)
    {
        return ToProto(value).ToByteArray();
    }

    public FxPriceCurve Deserialize(byte[] data)
    {
        return FromProto(FxPriceCurveProto.Parser.ParseFrom(data));
    }

    internal static FxPriceCurveProto ToProto(FxPriceCurve curve)
    {
        return new FxPriceCurveProto
        {
            Id = curve.Id,
            ProductName = curve.ProductName ?? string.Empty,
            PublisherId = curve.PublisherId,
            Publisher = curve.Publisher ?? string.Empty,
            Timestamp = PriceCurveSerializer.ToTimestamp(curve.Timestamp),
            Tradeable = curve.Tradeable,
            IsVisible = curve.IsVisible,
            Stale = curve.Stale,
            MonthlyPrices = TenorPricesMapper.ToProto(curve.MonthlyPrices)
        };
    }

    internal static FxPriceCurve FromProto(FxPriceCurveProto proto)
    {
        return new FxPriceCurve
        {
            Id = proto.Id,
            ProductName = proto.ProductName,
            PublisherId = proto.PublisherId,
            Publisher = proto.Publisher,
            Timestamp = proto.Timestamp?.ToDateTime() ?? default,
            Tradeable = proto.Tradeable,
            IsVisible = proto.IsVisible,
            Stale = proto.Stale,
            MonthlyPrices = TenorPricesMapper.FromProto(proto.MonthlyPrices, v => new MonthlyTenor(v))
        };
    }
}
