/*
 * The methods return void and take no target view model, so loading a curve or a product with
 * curve groups, or clearing, acts on state the implementation holds.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface ICurveTransformer
{
    void TransformPriceCurve(PriceCurveDefinition priceCurveDefinition, List<CurveGroup> curveGroups);
    void TransformProduct(ProductDefinition product, List<CurveGroup> curveGroups);
    void ClearPriceCurve();
}
