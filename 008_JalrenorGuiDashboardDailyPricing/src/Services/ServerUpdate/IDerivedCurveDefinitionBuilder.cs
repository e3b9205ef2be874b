/*
 * Builds a derived curve definition from a manual daily curve definition and the list of daily
 * price rows.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate;

public interface IDerivedCurveDefinitionBuilder
{
    DerivedCurveDefinition GetDailyCurveDefinition(ManualCurveDefinition<DailyTenor> curveDefinition, IList<DailyPriceRowViewModel> priceRows);
}
