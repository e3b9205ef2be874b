
namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

internal class SpreadPriceCalculator : ISpreadPriceCalculator
{
    public void Calculate(ColumnInfo columnInfo)
    {
        columnInfo.SpreadPrice = Calculate(columnInfo.Details().PriceCells());
    }

    /// <summary>
    /// The Monthly pair is used whenever it gives a value. Quarterly is used only when the Monthly
    /// cells lack exactly two usable mids.
    /// </summary>
    private static decimal? Calculate(IReadOnlyList<PriceCellViewModel> priceCells) =>
        GetSpreadByTenorType(priceCells, RowTenorType.Monthly) ??
        GetSpreadByTenorType(priceCells, RowTenorType.Quarterly);

    private static decimal? GetSpreadByTenorType(
        IEnumerable<PriceCellViewModel> priceCells,
        RowTenorType tenorType)
    {
        var values = priceCells
            .Where(p => p.LivePrice is { IsSelectedSpread: true } && p.PriceCellInfo().TenorType == tenorType)
            .Select(p => p.LivePrice.Model().MidPriceServer)
            .Where(mid => mid.HasValue)
            .Select(mid => mid!.Value)
            .ToArray();

        // Any count other than two yields null. For example, mids 1.25 and 1.10 give 0.15. The
        // sign follows cell order.
        return values.Length != 2 ? null : values[0] - values[1];
    }
}
