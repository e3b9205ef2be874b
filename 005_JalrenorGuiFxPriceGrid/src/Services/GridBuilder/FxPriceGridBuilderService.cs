/*
 * Creates the grid rows: one row per monthly tenor from the earliest to the latest tenor found
 * across all stream providers' current prices, each holding one empty price cell per curve id in
 * the given order.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder;

/// <inheritdoc cref="IFxPriceGridBuilderService" />
internal class FxPriceGridBuilderService : IFxPriceGridBuilderService
{
    /// <inheritdoc />
    public List<FxPriceRowViewModel> GenerateFxPriceGrid(List<int> ids, List<IFxStreamProvider> fxStreamProviders)
    {
        var grid = new List<FxPriceRowViewModel>();

        // Every month in the range gets a row, including months no stream has a point for.
        GetTenorRangeSequence(fxStreamProviders).ForEach(tenor =>
        {
            var row = new FxPriceRowViewModel(tenor);
            // Cell index equals the id's position in ids, which is the index the column bindings
            // use.
            var cells = ids.Select(id => GetFxPriceCell(id, tenor));
            row.PriceCells = new ObservableCollection<FxPriceCellViewModel>(cells);

            grid.Add(row);
        });

        return grid;
    }

    private static List<MonthlyTenor> GetTenorRangeSequence(IEnumerable<IFxStreamProvider> streamProviders)
    {
        /* Generate tenors from incoming spot prices streams */
        var sequence = new List<MonthlyTenor>();
        // Collects the tenors of every price point from every provider into one array.
        var tenors =
            streamProviders.Select(p => p.FxPrices)
                .SelectMany(o => o.Select(a => a.Tenor)).ToArray();

        // If the providers contain no price points, Min throws on the empty array.
        var min = tenors.Min();
        var max = tenors.Max();

        // Steps one month at a time from the start of each tenor; a maximum three months above the
        // minimum yields four rows.
        for (var t = min; t <= max; t = new MonthlyTenor(t.StartDate().AddMonths(1)))
        {
            sequence.Add(t);
        }

        return sequence;
    }

    private static FxPriceCellViewModel GetFxPriceCell(int id, MonthlyTenor tenor)
    {
        // Generate Price Cell
        return new FxPriceCellViewModel(new FxPriceCellInfo(id, tenor.GetTenorValue()));
    }
}
