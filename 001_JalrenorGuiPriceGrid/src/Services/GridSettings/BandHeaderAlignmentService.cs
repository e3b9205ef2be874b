/*
 * Keeps the header alignment of price band headers in step with a grid display setting. It loads
 * the saved alignment into the view model and applies it to the headers, then watches the view
 * model so each later change is applied to the headers and saved for the page. The
 * SerialDisposable holds one subscription at a time, so calling RefreshFromSettings again drops
 * the previous watch.
 */
using System.Diagnostics.CodeAnalysis;
namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal sealed class BandHeaderAlignmentService(
    IDashboardSettingsService dashboardSettingsService) : IBandHeaderAlignmentService
{
    private readonly IDashboardSettingsService _dashboardSettingsService = dashboardSettingsService;

    private readonly SerialDisposable _disposable = new();
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~BandHeaderAlignmentService() => Dispose(false);

    public void RefreshFromSettings(
        GridDisplaySettingsViewModel gridDisplay,
        IEnumerable<IPriceBandHeaderInfo> priceBandHeaderInfos,
        int pageNumber,
        DashboardPriceGridSettings priceGridSettings)
    {
        // First throws if no entry in HeaderAlignments equals the saved alignment. This assignment
        // comes before the subscription below, so it is not picked up as a user change and is not
        // saved back.
        gridDisplay.HeaderAlignment = gridDisplay.HeaderAlignments.First(h => h == priceGridSettings.HeaderAlignment);

        _disposable.Disposable =
            gridDisplay
                .ObservePropertyChanged(vm => vm.HeaderAlignment)
                .Select(ds => ds.HeaderAlignment)
                .Subscribe(value => OnHeaderAlignment(priceBandHeaderInfos, value, pageNumber));

        UpdateBandHeaders(priceBandHeaderInfos, gridDisplay.HeaderAlignment);
    }

    private void OnHeaderAlignment(
        IEnumerable<IBandHeaderInfo> bandHeaderInfos,
        HorizontalAlignment alignment,
        int pageNumber)
    {
        UpdateBandHeaders(bandHeaderInfos, alignment);
        _dashboardSettingsService.UpdateHeaderAlignment(alignment, pageNumber);
    }

    private static void UpdateBandHeaders(
        IEnumerable<IBandHeaderInfo> bandHeaderInfos,
        HorizontalAlignment alignment) =>
        bandHeaderInfos
            .Where(bandInfo => bandInfo is IPriceBandHeaderInfo)
            .Cast<IPriceBandHeaderInfo>()
            .ToList()
            .ForEach(b => b.HeaderAlignment = alignment);

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            _disposable.Dispose();
        }
        _disposed = true;
    }
}
