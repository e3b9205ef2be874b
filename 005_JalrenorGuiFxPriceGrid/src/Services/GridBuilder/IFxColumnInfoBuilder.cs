using Jalrenor.DataContracts;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System.Collections.Generic;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder;

/// <summary>
/// Builds information about each grid column that can be consumed by the view
/// </summary>
public interface IFxColumnInfoBuilder
{
    /// <summary>
    /// Returns list of column infos, one per column definition in the UI grid
    /// </summary>
    List<FxColumnInfo> GetColumnInfos(IList<FxCurveDefinition> curveDefinitions);
}
