/*
 * Feeds a price grid's summary display. After AttachPriceGrid supplies the grid, each
 * RefreshColumns call replaces any earlier subscriptions with two new ones. One writes column
 * calculation changes to ColumnSummaryChanges, and the other rebuilds SummaryItems from the
 * columns with summaries shown. AttachPriceGrid has to come first, since the field starts out null
 * and both subscriptions write to it.
 */
using System.Diagnostics.CodeAnalysis;
namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

internal sealed class PriceGridSummaryService(
    IPriceColumnsShowSummaryMonitor priceColumnsShowSummaryMonitor,
    IGridSummaryCalculationsChangedMonitor gridSummaryCalculationsChangedMonitor,
    IGridSummaryBuilder gridSummaryBuilder,
    ISchedulerProvider schedulerProvider) : IPriceGridSummaryService
{
    private readonly IGridSummaryCalculationsChangedMonitor _gridSummaryCalculationsChangedMonitor = gridSummaryCalculationsChangedMonitor;

    private readonly IPriceColumnsShowSummaryMonitor _priceColumnsShowSummaryMonitor = priceColumnsShowSummaryMonitor;
    private readonly IGridSummaryBuilder _gridSummaryBuilder = gridSummaryBuilder;
    private readonly ISchedulerProvider _schedulerProvider = schedulerProvider;

    private PriceGridViewModel _priceGrid = null!;
    private CompositeDisposable? _disposables;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~PriceGridSummaryService() => Dispose(false);

    public void AttachPriceGrid(PriceGridViewModel grid) => _priceGrid = grid;

    public void RefreshColumns(IList<ColumnInfo> columnInfos)
    {
        // Disposing the old set before making a new one means columns from an earlier refresh stop
        // updating the grid.
        _disposables?.Dispose();
        _disposables = [];

        _gridSummaryCalculationsChangedMonitor.ObserveColumnCalculations(columnInfos, TimeSpan.FromMilliseconds(500), _schedulerProvider.Dispatcher)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values => _priceGrid.ColumnSummaryChanges = values)
            .AddTo(_disposables);

        // Both streams are throttled by 500 ms on the dispatcher scheduler, so the summary items
        // are built there without a separate ObserveOn.
        _priceColumnsShowSummaryMonitor.ObserveColumnsShowSummary(columnInfos, TimeSpan.FromMilliseconds(500), _schedulerProvider.Dispatcher)
            .Subscribe(ci => _priceGrid.SummaryItems = _gridSummaryBuilder.GetSummaryItems(ci))
            .AddTo(_disposables);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            _disposables?.Dispose();
        }
        _disposed = true;
    }
}
