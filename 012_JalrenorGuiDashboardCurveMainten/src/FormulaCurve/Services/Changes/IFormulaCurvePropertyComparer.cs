/*
 * Compare tests a formula curve view model against a definition, and GetValue reads the
 * definition's value as an object.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

public interface IFormulaCurvePropertyComparer
{
    bool Compare(FormulaCurveViewModel viewModel, PriceCurveDefinition curveDefinition);
    object GetValue(PriceCurveDefinition curveDefinition);
}
