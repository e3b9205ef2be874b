/*
 * Each void method is handed the manual curve editor view model; the transforms add a price curve
 * definition or a product with curve groups, and ClearPriceCurve takes nothing else.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IManualPriceCurveTransformer
{
    void TransformPriceCurve(ManualCurveEditorViewModel viewModel, PriceCurveDefinition priceCurveDefinition, List<CurveGroup> curveGroups);
    void TransformProduct(ManualCurveEditorViewModel viewModel, ProductDefinition product, List<CurveGroup> curveGroups);
    void ClearPriceCurve(ManualCurveEditorViewModel viewModel);
}
