/*
 * Builds the tenor price message from a TenorPrices value and back, once per tenor set of each
 * curve serializer. Each list is mapped on its own and keeps its order. Index alignment with
 * Tenors therefore holds on the wire only as far as it held in the source lists.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Serialization;

/// <summary>
/// Maps index-aligned tenor prices to their message. Tenors travel as their numeric value and a
/// missing price as NaN, since repeated doubles can't hold nulls.
/// </summary>
internal static class TenorPricesMapper
{
    public static TenorFxPricesProto ToProto<T>(TenorPrices<T> prices) where T : ITenor
    {
        var proto = new TenorFxPricesProto();
        // GetTenorValue gives the int that the caller's createTenor turns back into a tenor on
        // reading.
        proto.Tenors.AddRange(prices.Tenors.Select(t => t.GetTenorValue()));
        proto.MidPrices.AddRange(prices.MidPrices.Select(p => p ?? double.NaN));
        proto.BidPrices.AddRange(prices.BidPrices.Select(p => p ?? double.NaN));
        proto.AskPrices.AddRange(prices.AskPrices.Select(p => p ?? double.NaN));
        proto.PrevClosePrices.AddRange(prices.PrevClosePrices.Select(p => p ?? double.NaN));
        return proto;
    }

    public static TenorPrices<T> FromProto<T>(TenorFxPricesProto proto, Func<int, T> createTenor) where T : ITenor
    {
        // A curve message with this tenor set unset hands in null, which reads as empty prices.
        if (proto == null)
        {
            return new TenorPrices<T>();
        }

        return new TenorPrices<T>
        {
            Tenors = proto.Tenors.Select(createTenor).ToList(),
            MidPrices = proto.MidPrices.Select(ToPrice).ToList(),
            BidPrices = proto.BidPrices.Select(ToPrice).ToList(),
            AskPrices = proto.AskPrices.Select(ToPrice).ToList(),
            PrevClosePrices = proto.PrevClosePrices.Select(ToPrice).ToList()
        };
    }

    /// <summary>
    /// NaN is the only value mapped to null; e.g. [1.5, NaN] reads back as [1.5, null].
    /// </summary>
    private static double? ToPrice(double value) => double.IsNaN(value) ? null : value;
}
