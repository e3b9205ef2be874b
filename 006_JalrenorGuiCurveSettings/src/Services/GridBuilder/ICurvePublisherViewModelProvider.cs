/*
 * Builds the grid's publisher row view models from price and FX curve settings. It also takes
 * price curve definitions, monthly and daily manual curve definitions, and FX curve definitions,
 * with the FX curve group id passed separately from those lists.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.GridBuilder;

public interface ICurvePublisherViewModelProvider
{
    IList<CurvePublisherViewModel> GenerateCurvePublisherViewModels(IList<PriceCurveSetting> priceCurveSettings,
                                                                    IList<FxCurveSetting> fxCurveSettings,
                                                                    IList<PriceCurveDefinition> priceCurveDefinitions,
                                                                    IList<ManualCurveDefinition<MonthlyTenor>> monthlyCurveDefinitions,
                                                                    IList<ManualCurveDefinition<DailyTenor>> dailyCurveDefinitions,
                                                                    IList<FxCurveDefinition> fxCurveDefinitions,
                                                                    int fxCurveGroupId);
}
