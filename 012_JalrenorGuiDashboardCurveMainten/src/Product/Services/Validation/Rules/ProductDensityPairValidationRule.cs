using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation.Rules;

/// <summary>
/// Validates that DensityUnitOfMeasure and DensityFactor are all fields must be set
/// </summary>
/// <param name="product"></param>
/// <param name="errorContent"></param>
public class ProductDensityPairValidationRule(ProductViewModel product, string errorContent)
    : IValidationRule
{
    /// <summary>
    /// Validates that DensityUnitOfMeasure and DensityFactor are both set or both empty.
    /// Returns an error if only one is populated.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public ValidationResult Validate(object value)
    {
        var unitOfMeasure = product.DensityUnitOfMeasure;
        var factor = product.DensityFactor;

        // A unit of 0 counts as unset, the same as null. A factor of 0 still counts as set.
        var hasUnit = unitOfMeasure.HasValue && unitOfMeasure.Value != 0;
        var hasFactor = factor.HasValue;

        // Both empty - no error
        if (!hasUnit && !hasFactor)
        {
            return ValidationResult.ValidResult;
        }

        // Only one is set - error
        if (hasUnit ^ hasFactor)
        {
            return new ValidationResult(false, errorContent);
        }

        // Both are set - valid
        return ValidationResult.ValidResult;
    }
}
