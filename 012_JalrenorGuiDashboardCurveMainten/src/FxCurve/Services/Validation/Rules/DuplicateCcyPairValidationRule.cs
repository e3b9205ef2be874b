/*
 * Rejects a (base, quote) code tuple that already names an existing FX curve. Each call takes
 * fresh snapshots of currency codes and curve definitions. It maps every definition's currency ids
 * to codes and compares the resulting tuples with the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation.Rules;
using JetBrains.Annotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;

[UsedImplicitly]
public class DuplicateCcyPairValidationRule(ICurveControlService curveControlService)
    : IDuplicateCcyPairValidationRule
{
    public ValidationResult Validate(object value)
    {
        if (value is not Tuple<string, string> ccyPair)
        {
            return ValidationResult.ValidResult;
        }

        if (ccyPair.Item1 is null || ccyPair.Item2 is null)
        {
            return ValidationResult.ValidResult;
        }

        // Materialised once, so every definition's lookups search the same list.
        var ccyCodes = curveControlService.GetCurrencyCodesSnapshot().ToList();

        var duplicate =
            curveControlService
                .GetFxCurveDefinitionsSnapshot()
                .Select(fxCurve => GetCcyPair(fxCurve, ccyCodes))
                .Any(p => p.Equals(ccyPair));

        return duplicate
            ? new ValidationResult(false, "FX Curve already exists")
            : ValidationResult.ValidResult;
    }

    private static Tuple<string, string> GetCcyPair(FxCurveDefinition fxCurve, List<CurrencyCode> currencyCodes)
    {
        var baseCcy = currencyCodes.Find(ccy => ccy.Id == fxCurve.BaseCurrencyId);
        var quoteCcy = currencyCodes.Find(ccy => ccy.Id == fxCurve.QuoteCurrencyId);

        // An id not found in the list yields a null item, which never equals the non-null input
        // checked above.
        return Tuple.Create(baseCcy?.Code, quoteCcy?.Code);
    }
}
