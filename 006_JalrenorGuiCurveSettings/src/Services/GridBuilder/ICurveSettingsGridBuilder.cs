/*
 * Contract for building the settings grid's publisher rows from curve settings and curve
 * definitions.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.GridBuilder;

public interface ICurveSettingsGridBuilder
{
    /// <summary>
    /// Combines price and FX settings with price, monthly, daily and FX definitions and the FX
    /// curve group into a single list of publisher view models.
    /// </summary>
    List<CurvePublisherViewModel> GetCurvePublishers(IList<PriceCurveSetting> priceCurveSettings,
        IList<FxCurveSetting> fxCurveSettings, IList<PriceCurveDefinition> priceCurveDefinitions, IList<ManualCurveDefinition<MonthlyTenor>> monthlyCurveDefinitions,
        IList<ManualCurveDefinition<DailyTenor>> dailyCurveDefinitions, IList<FxCurveDefinition> fxCurveDefinitions, CurveGroup fxCurveGroup);
}
