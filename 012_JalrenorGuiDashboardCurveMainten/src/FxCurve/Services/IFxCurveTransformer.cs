/*
 * TransformFxCurve takes an editor view model and an FX curve definition, while ClearFxCurve takes
 * only the FX curve view model.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;

public interface IFxCurveTransformer
{
    void TransformFxCurve(FxCurveEditorViewModel viewModel, FxCurveDefinition fxCurveDefinition);
    void ClearFxCurve(FxCurveViewModel fxCurve);
}
