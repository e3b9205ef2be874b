/*
 * Variant of ICurveTransformer whose void methods are handed the editor view model; the transforms
 * take a definition or a product plus curve groups, and ClearPriceCurve also takes the price curve
 * view model.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface IPriceCurveTransformer
{
    void TransformPriceCurve(PriceCurveEditorViewModel viewModel, PriceCurveViewModel priceCurve, PriceCurveDefinition priceCurveDefinition, List<CurveGroup> curveGroups);
    void TransformProduct(PriceCurveEditorViewModel viewModel, ProductDefinition product, List<CurveGroup> curveGroups);
    void ClearPriceCurve(PriceCurveEditorViewModel viewModel, PriceCurveViewModel priceCurve);
}
