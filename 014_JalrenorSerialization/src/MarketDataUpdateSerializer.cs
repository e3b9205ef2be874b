/*
 * Turns a market data update into one protobuf message and back. The update is a timestamp plus
 * lists of price curves and FX price curves. Each element goes through the internal curve mappers
 * of PriceCurveSerializer and FxPriceCurveSerializer.
 */
using Google.Protobuf;
using Jalrenor.DataContracts;

namespace Jalrenor.Serialization;

public class MarketDataUpdateSerializer : ISerializer<MarketDataUpdate>
{
    public byte[] Serialize(MarketDataUpdate value)
    {
        var proto = new MarketDataUpdateProto { Timestamp = PriceCurveSerializer.ToTimestamp(value.Timestamp) };
        // The curves keep their list order in the repeated fields and come back in that order.
        proto.PriceCurves.AddRange(value.PriceCurves.Select(PriceCurveSerializer.ToProto));
        proto.FxPriceCurves.AddRange(value.FxPriceCurves.Select(FxPriceCurveSerializer.ToProto));
        return proto.ToByteArray();
    }

    public MarketDataUpdate Deserialize(byte[] data)
    {
        var proto = MarketDataUpdateProto.Parser.ParseFrom(data);
        return new MarketDataUpdate
        {
            PriceCurves = proto.PriceCurves.Select(PriceCurveSerializer.FromProto).ToList(),
            FxPriceCurves = proto.FxPriceCurves.Select(FxPriceCurveSerializer.FromProto).ToList(),
            Timestamp = proto.Timestamp?.ToDateTime() ?? default
        };
    }
}
