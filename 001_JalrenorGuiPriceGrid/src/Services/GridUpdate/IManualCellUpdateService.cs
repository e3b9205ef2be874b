/*
 * Updates manual price cells from one of three sources: user chat tenors, a manual curve
 * definition over monthly tenors, or anchor point definitions.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate;

public interface IManualCellUpdateService
{
    /// <summary>
    /// The three methods take the cells as different collection types, List, IList and
    /// IReadOnlyList, so a caller may need to convert between them.
    /// </summary>
    void UpdateManualCellsFromUserChatTenors(
        List<PriceCellViewModel> priceCells,
        List<ITenor> tenors);

    void UpdateManualCellsFromPriceCurve(
        IList<PriceCellViewModel> priceCells,
        ManualCurveDefinition<MonthlyTenor> manualCurve);

    void UpdateManualCellsFromAnchorPoints(
        IReadOnlyList<PriceCellViewModel> priceCells,
        List<AnchorPointDefinition> anchorPoints);
}
