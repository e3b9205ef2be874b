/*
 * Flags a currency code that is already present in the current currency code snapshot, failing
 * with DuplicateCurrency. A null snapshot is treated as empty, and non-string values are valid.
 * Matching is case-sensitive, so usd does not clash with USD.
 */
using System.Linq;
using System.Windows.Controls;
using Jalrenor.Gui.Common.Services;
using JetBrains.Annotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;

[UsedImplicitly]
public class DuplicateCcyValidationRule(ICurveControlService curveControlService) : IDuplicateCcyValidationRule
{
    public const string DuplicateCurrency = "Duplicate Currency";
    
    public ValidationResult Validate(object value)
    {
        if (value is not string currencyCode)
        {
            return ValidationResult.ValidResult;
        }

        var currencyCodes = curveControlService.GetCurrencyCodesSnapshot()?.Select(c => c.Code) ?? [];

        return !currencyCodes.Contains(currencyCode)
            ? ValidationResult.ValidResult
            : new ValidationResult(false, DuplicateCurrency);
    }
}
