/*
 * Compare tests a manual price curve view model against a definition, and GetValue reads the
 * definition's value as an object.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IPropertyComparer
{
    bool Compare(ManualPriceCurveViewModel viewModel, PriceCurveDefinition curveDefinition);

    object GetValue(PriceCurveDefinition curveDefinition);
}
