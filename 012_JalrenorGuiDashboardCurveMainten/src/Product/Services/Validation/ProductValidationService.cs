/*
 * Wires up product editor validation. It fetches the rule map for the current selection and hands
 * it to the property validation service. It then returns one stream that revalidates a product
 * field whenever that field raises a property change. Each change updates the product's Errors
 * dictionary and raises ErrorsChanged before the property name is emitted, so subscribers see the
 * name only after its error state is current. The two density fields are reported together.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;

/// <inheritdoc />
internal class ProductValidationService : IProductValidationService
{
    private IProductValidationRuleProvider _validationRuleProvider;
    private readonly IPropertyValidationService _propertyValidationService;

    /// <summary>
    /// Initializes a new instance of the ProductValidationService.
    /// </summary>
    /// <param name="ruleProvider">An instance of <see cref="IProductValidationRuleProvider"/> used for validating properties.</param>
    /// <param name="propertyValidationService">An instance of <see cref="IPropertyValidationService"/> used for validating properties.</param>
    public ProductValidationService(IProductValidationRuleProvider ruleProvider,
                                    IPropertyValidationService propertyValidationService)
    {
        _validationRuleProvider = ruleProvider;
        _propertyValidationService = propertyValidationService;
    }

    /// <inheritdoc />
    public IObservable<string> ObserveValidation(ProductEditorViewModel viewModel)
    {
        // An existing definition passes its Id to the rule provider; with no selection the id
        // defaults to null, the new-product case.
        var validationRules = viewModel.SelectedProductDefinition != null
            ? _validationRuleProvider.GetRules(viewModel, viewModel.SelectedProductDefinition.Id)
            : _validationRuleProvider.GetRules(viewModel);

        _propertyValidationService.InitializeRules(validationRules);
        return ValidationObservable(viewModel);
    }

    /// <inheritdoc />
    public void ClearErrors(ProductEditorViewModel viewModel)
    {
        // Keys are copied before Clear because ErrorsChanged must be raised for each property that
        // had errors, and those names are gone once the dictionary is emptied.
        var propertyKeys = viewModel.Product.Errors.Keys.ToList();
        viewModel.Product.Errors.Clear();

        foreach (var key in propertyKeys)
        {
            viewModel.Product.InvokeErrorsChanged(key);
        }
    }

    private IObservable<string> ValidationObservable(ProductEditorViewModel vm)
    {
        var product = vm.Product;

        // Merge keeps all twelve property streams live at once. The names match the keys in the
        // rule map, and a property not listed here is never revalidated on change.
        return Observe(product, () => product.Name, nameof(product.Name))
            .Merge(Observe(product, () => product.Description, nameof(product.Description)))
            .Merge(Observe(product, () => product.CurveGroup, nameof(product.CurveGroup)))
            .Merge(Observe(product, () => product.UnitOfMeasure, nameof(product.UnitOfMeasure)))
            .Merge(Observe(product, () => product.LotSize, nameof(product.LotSize)))
            .Merge(Observe(product, () => product.PriceStep, nameof(product.PriceStep)))
            .Merge(Observe(product, () => product.Precision, nameof(product.Precision)))
            .Merge(Observe(product, () => product.CurrencyCode, nameof(product.CurrencyCode)))
            .Merge(Observe(product, () => product.CurrencyDenominationFactor, nameof(product.CurrencyDenominationFactor)))
            .Merge(Observe(product, () => product.DensityUnitOfMeasure, nameof(product.DensityUnitOfMeasure)))
            .Merge(Observe(product, () => product.DensityFactor, nameof(product.DensityFactor)))
            .Merge(Observe(product, () => product.PricingTenorGroup, nameof(product.PricingTenorGroup)))
            .Select(vp =>
            {
                // An exception captured during validation is rethrown inside Select, which Rx
                // turns into OnError, ending the stream.
                ValidateAndUpdateErrors(product, vp, out var exception);
                if (exception != null) throw exception;
                return vp.PropertyName;
            });
    }

    private static IObservable<ValidationProperty> Observe<TProp>(ProductViewModel viewModel, Func<TProp?> getter, string propertyName)
    {
        // The getter runs when the notification arrives, so the value validated is the property's
        // current value, not one captured at subscription.
        return viewModel.ObservePropertyChanged(propertyName)
                        .Select(_ => new ValidationProperty(propertyName, getter()));
    }


    private void ValidateAndUpdateErrors(ProductViewModel vm, ValidationProperty vp, out Exception? exception)
    {
        try
        {
            // When RequiresValidation is false the list is empty, which below removes any existing
            // errors for the property.
            var errors = vp.RequiresValidation
                ? _propertyValidationService.Validate(vp.PropertyName, vp.Value)
                : Array.Empty<string>();

            if (vp.PropertyName == nameof(ProductViewModel.DensityUnitOfMeasure) ||
                vp.PropertyName == nameof(ProductViewModel.DensityFactor))
            {
                UpdateDensityPairErrors(vm, errors);
            }
            else
            {
                // Remove comes before Add because Add would throw if the key were still present;
                // an empty result leaves the key absent rather than mapped to an empty list.
                vm.Errors.Remove(vp.PropertyName);
                if (errors.Count > 0)
                {
                    vm.Errors.Add(vp.PropertyName, errors);
                }

                vm.InvokeErrorsChanged(vp.PropertyName);
            }

            exception = null;
        }
        catch (Exception ex)
        {
            exception = ex;
        }
    }

    private static void UpdateDensityPairErrors(ProductViewModel vm, IList<string> errors)
    {
        // Either density field's result overwrites both keys. An error found while validating
        // DensityFactor appears under DensityUnitOfMeasure too, and a clean result for either
        // field clears both entries.
        vm.Errors.Remove(nameof(ProductViewModel.DensityUnitOfMeasure));
        vm.Errors.Remove(nameof(ProductViewModel.DensityFactor));

        if (errors.Count > 0)
        {
            vm.Errors.Add(nameof(ProductViewModel.DensityUnitOfMeasure), errors);
            vm.Errors.Add(nameof(ProductViewModel.DensityFactor), errors);
        }

        vm.InvokeErrorsChanged(nameof(ProductViewModel.DensityUnitOfMeasure));
        vm.InvokeErrorsChanged(nameof(ProductViewModel.DensityFactor));
    }
}
