/*
 * Provides an observable of the manual daily-tenor curve definition for a given curve id.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

public interface IDailyCurveDefinitionProvider
{
    IObservable<ManualCurveDefinition<DailyTenor>> GetDailyCurveDefinition(int curveId);
}
