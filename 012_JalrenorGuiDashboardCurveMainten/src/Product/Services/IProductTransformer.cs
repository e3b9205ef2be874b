/*
 * TransformProduct hands the editor view model a possibly null product plus curve groups and
 * currency codes, while ClearProduct takes only the view model.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

public interface IProductTransformer
{
    void TransformProduct(ProductEditorViewModel viewModel, ProductDefinition? product, List<CurveGroup> curveGroups, List<CurrencyCode> currencyCodes);

    void ClearProduct(ProductEditorViewModel viewModel);
}
