using System;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Linq;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation.Rules;

/// <summary>
/// Validation rule that checks for duplicate product names.
/// </summary>
/// <param name="curveControlService">Curve control service.</param>
public class DuplicateProductNameValidationRule(ICurveControlService curveControlService) : IDuplicateProductNameValidationRule
{
    /// <summary>
    /// Gets the Error Text.
    /// </summary>
    private const string ErrorText = "Duplicate Product Name";

    private int? _productId;
    

    /// <summary>
    /// Initializes the rule with optional product definition ID.
    /// If provided, excludes the product with that ID from duplicate checks.
    /// </summary>
    /// <param name="productDefinitionId"></param>
    public void Initialize(int? productDefinitionId = null)
    {
        _productId = productDefinitionId;
    }

    /// <summary>
    /// Validates the value for duplicate product names.
    /// </summary>
    /// <param name="value">Product name to validate.</param>
    /// <returns>Validation result.</returns>
    public ValidationResult Validate(object value)
    {
        // Null, non-string or blank input passes, so this rule by itself does not make a name
        // required.
        if (value is not string productName || string.IsNullOrWhiteSpace(productName))
        {
            return ValidationResult.ValidResult;
        }

        var productDefinitions = curveControlService.GetProductDefinitionsSnapshot();

        // With no snapshot there is nothing to compare against, so no duplicate is reported.
        if (productDefinitions == null)
        {
            return ValidationResult.ValidResult;
        }

        // Leaving out the edited product's own ID lets it keep its saved name. With no ID, every
        // existing name counts.
        var productNames = (_productId.HasValue
                ? productDefinitions
                    .Where(p => p.Id != _productId.Value)
                : productDefinitions)
            .Select(p => p.Name).ToList();

        // Only the input is trimmed. Stored names are compared as they are, ignoring case, so "
        // brent " matches "Brent" but not a stored "Brent ".
        if (productNames
            .Exists(name => name.Equals(productName.Trim(), StringComparison.InvariantCultureIgnoreCase)))
        {
            return new ValidationResult(false, ErrorText);
        }

        return ValidationResult.ValidResult;
    }
}
