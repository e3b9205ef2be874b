using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation.Rules;

public class PriceFormulaRule : IValidationRule
{
    private const string ErrorText = "Invalid Formula";
    /// <summary>
    /// A null or non-string value counts as empty and gives the error.
    /// </summary>
    public ValidationResult Validate(object? value) =>
        string.IsNullOrEmpty(value as string) 
            ? new ValidationResult(false, ErrorText)
            : ValidationResult.ValidResult;
}
