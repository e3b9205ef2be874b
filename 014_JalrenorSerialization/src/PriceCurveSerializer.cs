/*
 * Converts a price curve to and from its protobuf message. The curve carries an id, a timestamp, a
 * validity and five tenor price sets (daily, weekly, monthly, quarterly, annual). ToProto and
 * FromProto are internal so that MarketDataUpdateSerializer can map each curve of an update.
 * ToTimestamp is shared with the FX curve and update serializers, so all three send timestamps the
 * same way.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Jalrenor.DataContracts;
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
            Timestamp = ToTimestamp(curve.Timestamp),
            Validity = (int)curve.Validity,
            DailyPrices = TenorPricesMapper.ToProto(curve.DailyPrices),
            WeeklyPrices = TenorPricesMapper.ToProto(curve.WeeklyPrices),
            MonthlyPrices = TenorPricesMapper.ToProto(curve.MonthlyPrices),
            QuarterlyPrices = TenorPricesMapper.ToProto(curve.QuarterlyPrices),
            AnnualPrices = TenorPricesMapper.ToProto(curve.AnnualPrices)
        };
    }

    internal static PriceCurve FromProto(PriceCurveProto proto)
    {
        return new PriceCurve
        {
            Id = proto.Id,
            Timestamp = proto.Timestamp?.ToDateTime() ?? default,
            Validity = (ValidityIndicator)proto.Validity,
            DailyPrices = TenorPricesMapper.FromProto(proto.DailyPrices, v => new DailyTenor(v)),
            WeeklyPrices = TenorPricesMapper.FromProto(proto.WeeklyPrices, v => new WeeklyTenor(v)),
            MonthlyPrices = TenorPricesMapper.FromProto(proto.MonthlyPrices, v => new MonthlyTenor(v)),
            QuarterlyPrices = TenorPricesMapper.FromProto(proto.QuarterlyPrices, v => new QuarterlyTenor(v)),
            AnnualPrices = TenorPricesMapper.FromProto(proto.AnnualPrices, v => new AnnualTenor(v))
        };
    }

    /// <summary>
    /// Protobuf timestamps are UTC; a local or unspecified time is converted first.
    /// </summary>
    internal static Timestamp ToTimestamp(DateTime value)
    {
        // Timestamp.FromDateTime throws for any Kind other than Utc. ToUniversalTime treats an
        // Unspecified value as local time.
        return Timestamp.FromDateTime(value.ToUniversalTime());
    }
}
