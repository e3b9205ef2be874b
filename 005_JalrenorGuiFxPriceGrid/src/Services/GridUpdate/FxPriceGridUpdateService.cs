/*
 * Owns one curve monitor per stream provider that has cells in the current grid.
 * RefreshFxPriceCurveMonitors disposes the existing monitors, groups the grid's cells by curve id,
 * and for every provider whose id has cells creates a monitor through the injected factory and
 * initialises it with the provider's price stream.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate;

/// <inheritdoc cref="IFxPriceGridUpdateService" />
internal sealed class FxPriceGridUpdateService : IFxPriceGridUpdateService
{
    /// <summary>
    /// Only monitors for the latest grid live here; each refresh or disposal empties it after
    /// disposing them.
    /// </summary>
    private readonly List<IFxPriceCurveMonitor> _monitors = [];
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~FxPriceGridUpdateService()
    {
        ClearAndDisposeMonitors();
    }

    /// <summary>
    /// Set by injection; it must be assigned before RefreshFxPriceCurveMonitors creates monitors.
    /// </summary>
    [Inject]
    public IServiceFactory<IFxPriceCurveMonitor> Factory { get; set; }

    /// <inheritdoc />
    public void RefreshFxPriceCurveMonitors(
        List<IFxStreamProvider> streamProviders,
        List<FxPriceRowViewModel> grid,
        IDispatcherExecutionService dispatcherExecutionService)
    {
        // Old monitors are disposed first so cells of the previous grid stop receiving updates.
        ClearAndDisposeMonitors();
        var lookup = CreateLookup(grid);
        streamProviders.ForEach(sp =>
        {
            // Providers with no matching cells in the grid get no monitor.
            if (!lookup.TryGetValue(sp.Id, out var cells))
                return;

            var monitor = Factory.Create();
            monitor.Initialize(sp.FxPriceStream, cells, dispatcherExecutionService);
            _monitors.Add(monitor);
        });
    }

    private void ClearAndDisposeMonitors()
    {
        _monitors.ForEach(m => m.Dispose());
        _monitors.Clear();
    }

    /// <summary>
    /// Gathers each curve id's cells across all rows in row order, so three rows with ids 7 and 9
    /// give 7 mapped to three cells and 9 to three cells.
    /// </summary>
    private static Dictionary<int, List<FxPriceCellViewModel>> CreateLookup(
        IEnumerable<FxPriceRowViewModel> priceGrid)
    {
        var lookup = new Dictionary<int, List<FxPriceCellViewModel>>();

        foreach (var cells in priceGrid.Select(tr => tr.PriceCells))
        {
            foreach (var cell in cells)
            {
                // The first cell seen for an id creates its list; later cells with that id are
                // appended to it.
                if (!lookup.TryGetValue(cell.PriceCellInfo().Id, out var list))
                {
                    list = [];
                    lookup.Add(cell.PriceCellInfo().Id, list);
                }

                list.Add(cell);
            }
        }

        return lookup;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this); // deregisters this instance from the finalization list.
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            ClearAndDisposeMonitors();
        }

        _disposed = true;
    }
}
