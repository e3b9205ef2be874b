using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

/// <summary>
/// Interface defining methods for transforming product data between different representations.
/// (e.g., from model to UI view model)
/// </summary>
internal interface IProductTransformer
{
    /// <summary>
    /// Transforms product data from the model to the view model, mapping relevant product properties, curve groups,
    /// currency codes and density information to their corresponding representations in the editor view model.
    /// Clears the view model if the provided product is null (e.g., after product creation or deletion).
    /// </summary>
    /// <param name="viewModel">The view model to be updated with the product data.</param>
    /// <param name="product">The product data to transform.</param>
    /// <param name="curveGroups">Collection of all available curve groups.</param>
    /// <param name="currencyCodes">Collection of all available currency codes.</param>
    void TransformProduct(ProductEditorViewModel viewModel,
                          ProductDefinition? product,
                          List<CurveGroup> curveGroups,
                          List<CurrencyCode> currencyCodes);

    /// <summary>
    /// Removes all of the current values in the viewmodel (e.g., after product deletion).
    /// </summary>
    /// <param name="viewModel">The view model to be updated.</param>
    void ClearProduct(ProductEditorViewModel viewModel);
}

/// <inheritdoc />
internal class ProductTransformer : IProductTransformer
{
    /// <inheritdoc />
    public void TransformProduct(ProductEditorViewModel viewModel, ProductDefinition? product, List<CurveGroup> curveGroups, List<CurrencyCode> currencyCodes)
    {
        // A null product means there is no selection, so the form is emptied instead of keeping
        // the previous product's values.
        if (product == null)
        {
            ClearProduct(viewModel);
            return;
        }

        viewModel.Product.Name = product.Name;
        viewModel.Product.Description = product.Description;
        viewModel.Product.UnitOfMeasure = product.UnitOfMeasure;
        viewModel.Product.LotSize = product.LotSize;
        // Curve group and currency are looked up in the view model's own option lists, so the
        // value set is an entry of those lists. A null list or no matching Id leaves the field
        // null.
        viewModel.Product.CurveGroup = viewModel.CurveGroups?.FirstOrDefault(cg => cg.Id == product.CurveGroup.Id);
        viewModel.Product.CurrencyCode = viewModel.CurrencyCodes?.FirstOrDefault(c => c.Id == product.Currency);
        viewModel.Product.CurrencyDenominationFactor = product.CurrencyDenominationFactor;
        // A product without density sets both density fields to null, which the density pair rule
        // accepts as both blank.
        viewModel.Product.DensityUnitOfMeasure = product.Density?.UnitOfVolume;
        viewModel.Product.DensityFactor = product.Density?.Factor;
        viewModel.Product.PricingTenorGroup = product.PricingTenorGroup;
        viewModel.Product.PriceStep = product.PriceStep;
        viewModel.Product.Precision = product.Precision;
    }

    /// <inheritdoc />
    public void ClearProduct(ProductEditorViewModel viewModel)
    {
        // Every field set in TransformProduct must also be reset here. Otherwise it keeps its old
        // value after a clear.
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
