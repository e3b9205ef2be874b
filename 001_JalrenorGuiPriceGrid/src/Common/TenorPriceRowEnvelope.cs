/*
 * Pairs a tenor price row view model with the refresh status recorded for that row.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Common;

public class TenorPriceRowEnvelope(
    TenorPriceRowViewModel tenorPriceRow,
    RowRefreshStatus refreshStatus)
{
    public TenorPriceRowViewModel TenorPriceRow { get; init; } = tenorPriceRow;

    public RowRefreshStatus RefreshStatus { get; init; } = refreshStatus;
}
