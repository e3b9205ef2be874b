/*
 * Copies a ProductDefinition's values onto the editor's ProductViewModel, or blanks every field
 * when no definition is given. Curve group and currency are resolved to entries of the view
 * model's own CurveGroups and CurrencyCodes lists by Id, while the other fields are copied
 * straight across.
 */
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

/// <inheritdoc />
internal class ProductTransformer : IProductTransformer
{
    /// <inheritdoc />
    public void TransformProduct(ProductEditorViewModel viewModel, ProductDefinition? product, List<CurveGroup> curveGroups, List<CurrencyCode> currencyCodes)
    {
        // A null definition resets the editor through ClearProduct, so no values from a previously
        // shown product remain.
        if (product == null)
        {
            ClearProduct(viewModel);
            return;
        }

        viewModel.Product.Name = product.Name;
        viewModel.Product.Description = product.Description;
        viewModel.Product.UnitOfMeasure = product.UnitOfMeasure;
        viewModel.Product.LotSize = product.LotSize;
        // Matches by Id against the view model's list; if that list is null or no entry has the
        // Id, the field becomes null.
        viewModel.Product.CurveGroup = viewModel.CurveGroups?.FirstOrDefault(cg => cg.Id == product.CurveGroup.Id);
        viewModel.Product.CurrencyCode = viewModel.CurrencyCodes?.FirstOrDefault(c => c.Id == product.Currency);
        viewModel.Product.CurrencyDenominationFactor = product.CurrencyDenominationFactor;
        // A definition without Density leaves both density fields null.
        viewModel.Product.DensityUnitOfMeasure = product.Density?.UnitOfVolume;
        viewModel.Product.DensityFactor = product.Density?.Factor;
        viewModel.Product.PricingTenorGroup = product.PricingTenorGroup;
        viewModel.Product.PriceStep = product.PriceStep;
        viewModel.Product.Precision = product.Precision;
    }

    /// <inheritdoc />
    public void ClearProduct(ProductEditorViewModel viewModel)
    {
        viewModel.Product.Name = null;
        viewModel.Product.Description = null;
        viewModel.Product.UnitOfMeasure = null;
        viewModel.Product.LotSize = null;
        viewModel.Product.CurveGroup = null;
        viewModel.Product.CurrencyCode = null;
        viewModel.Product.CurrencyDenominationFactor = null;
        viewModel.Product.DensityUnitOfMeasure = null;
        viewModel.Product.DensityFactor = null;
        viewModel.Product.PricingTenorGroup = null;
        viewModel.Product.PriceStep = null;
        viewModel.Product.Precision = null;
    }
}
