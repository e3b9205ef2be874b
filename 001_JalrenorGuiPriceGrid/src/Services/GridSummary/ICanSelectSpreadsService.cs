/*
 * Updates whether spreads can be selected across a list of column infos.
 */
using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

public interface ICanSelectSpreadsService
{
    void UpdateColumnsCanSelectSpreads(List<ColumnInfo> columnInfos);
}
