/*
 * Builds the map from ProductViewModel property names to the validation rules that apply to them,
 * keyed with nameof so the keys match the property names the validation service observes. Each
 * call rebuilds the single dictionary held by the provider and returns that same instance, so a
 * map returned earlier is emptied and refilled by the next call. The duplicate-name rule comes
 * from a factory and is primed with the product id, and the density rules are built with the
 * editor's ProductViewModel.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation.Rules;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;

/// <summary>
/// Provides the validation rules for the product view model.
/// </summary>
public class ProductValidationRuleProvider(IServiceFactory<IDuplicateProductNameValidationRule> duplicateNameRuleFactory
    ) : IProductValidationRuleProvider
{
    /// <summary>
    /// Reused across calls rather than reallocated; GetRules clears and refills it each time.
    /// </summary>
    private Dictionary<string, IList<IValidationRule>> ValidationRules { get; } = new();

    /// <summary>
    /// Retrieves the validation rules for a product view model.
    /// </summary>
    /// <param name="productEditorViewModel">The product editor view model containing product data.</param>
    /// <param name="productDefinitionId">The unique identifier of the selectedProduct. Required when the selectedProduct view model represents an existing product. Should be null
    /// for new product creation.</param>
    /// <returns>A dictionary where the key is the property name and the value is a list of validation rules applicable to that property.</returns>
    public Dictionary<string, IList<IValidationRule>> GetRules(ProductEditorViewModel productEditorViewModel, int? productDefinitionId = default)
    {
        // Dictionary.Add throws on an existing key, so without this clear a second call would fail
        // with an ArgumentException at the Name entry.
        ValidationRules.Clear();
        
        // A fresh rule is made per call and initialized with the id (null for a new product), so
        // each call's duplicate-name check carries that call's id.
        var duplicateNameValidationRule = duplicateNameRuleFactory.Create();
        duplicateNameValidationRule.Initialize(productDefinitionId);
        
        ValidationRules.Add(nameof(ProductViewModel.Name), new List<IValidationRule>
        {
            new EmptyStringValidationRule("Name cannot be blank"),
            duplicateNameValidationRule
        });

        ValidationRules.Add(nameof(ProductViewModel.Description), new List<IValidationRule>
        {
            new EmptyStringValidationRule("Description cannot be blank")
        });

        ValidationRules.Add(nameof(ProductViewModel.CurveGroup), new List<IValidationRule>
        {
            new RequiredSelectionValidationRule("Curve Group required")
        });

        ValidationRules.Add(nameof(ProductViewModel.UnitOfMeasure), new List<IValidationRule>()
        {
            new RequiredSelectionValidationRule("Unit Of Measure required")
        });

        ValidationRules.Add(nameof(ProductViewModel.LotSize), new List<IValidationRule>()
        {
            new PositiveIntegerValidationRule("Lot Size must be non zero")
        });

        ValidationRules.Add(nameof(ProductViewModel.PriceStep), new List<IValidationRule>()
        {
            new PositiveIntegerValidationRule("Price Step must be non zero")
        });

        ValidationRules.Add(nameof(ProductViewModel.Precision), new List<IValidationRule>()
        {
            new NonNegativeIntegerValidationRule("Precision must be non negative")
        });

        ValidationRules.Add(nameof(ProductViewModel.CurrencyCode), new List<IValidationRule>()
        {
            new RequiredSelectionValidationRule("Currency required")
        });

        ValidationRules.Add(nameof(ProductViewModel.CurrencyDenominationFactor), new List<IValidationRule>()
        {
            new NonNegativeIntegerValidationRule("Currency Denomination Factor required")
        });

        ValidationRules.Add(nameof(ProductViewModel.PricingTenorGroup), new List<IValidationRule>()
        {
            new RequiredSelectionValidationRule("Pricing Tenor Group required")
        });

        // The same kind of pair rule is registered under both density keys, so editing either
        // field rechecks the pairing. Each instance is constructed with the editor's Product
        // rather than only receiving the single value being validated.
        ValidationRules.Add(nameof(ProductViewModel.DensityUnitOfMeasure), new List<IValidationRule>()
        {
            new ProductDensityPairValidationRule(productEditorViewModel.Product, "Density Unit and Factor must be both blank or both provided")
        });

        // DensityFactor also carries the positive-double rule; its message is reported on both
        // density fields by the validation service's pair handling.
        ValidationRules.Add(nameof(ProductViewModel.DensityFactor), new List<IValidationRule>()
        {
            new ProductDensityPairValidationRule(productEditorViewModel.Product, "Density Unit and Factor must be both blank or both provided"),
            new PositiveDoubleValidationRule("Density Factor must be non zero")
        });

        return ValidationRules;
    }
}
