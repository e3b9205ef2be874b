/*
 * Builds the grid's column list: one tenor column, then one price column per curve definition,
 * bound by index into each row's price cells.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System.Collections.Generic;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder;

internal class FxColumnInfoBuilder : IFxColumnInfoBuilder
{
    public List<FxColumnInfo> GetColumnInfos(IList<FxCurveDefinition> curveDefinitions)
    {
        var columns = new List<FxColumnInfo>();

        var tenorColumn = new FxColumnInfo(FxColumnType.Tenor, nameof(FxPriceRowViewModel.Tenor), null);
        columns.Add(tenorColumn);

        var count = 0;
        foreach (var def in curveDefinitions)
        {
            // Two definitions give the paths PriceCells[0] and PriceCells[1], matching the order
            // in which cells are created from the same definition list.
            var name = $"{nameof(FxPriceRowViewModel.PriceCells)}[{count++}]";
            var priceColumn = new FxColumnInfo(FxColumnType.Price, name, def.Description);
            columns.Add(priceColumn);
        }

        return columns;
    }
}
