/*
 * Compare tests a price curve view model against a definition, and GetValue reads the definition's
 * value as an untyped object.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;

public interface IPriceCurvePropertyComparer
{
    bool Compare(PriceCurveViewModel viewModel, PriceCurveDefinition curveDefinition);

    object GetValue(PriceCurveDefinition curveDefinition);
}
