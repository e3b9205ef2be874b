/*
 * Checks a (base, quote) currency tuple against pairing conventions and returns the first failure
 * found. The checks run in order: identical codes, then a pair without USD, then the ordering of
 * the two codes. Non-tuple values and pairs with a missing side are returned as valid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;

public class CcyPairValidationRule : IValidationRule
{
    public const string DuplicateCurrencies = "Duplicate Currencies";
    public const string InvalidCurrencyConvention = "Invalid Currency Convention";
    public const string MustBeQuotedAgainstUsd = "Must be quoted against USD";

    private const string EUR = nameof(EUR);
    private const string GBP = nameof(GBP);
    private const string USD = nameof(USD);
    private const string AUD = nameof(AUD);
    private const string CAD = nameof(CAD);
    private const string CHF = nameof(CHF);
    private const string JPY = nameof(JPY);

    private readonly IList<string> _priorityList;

    public CcyPairValidationRule()
    {
        // An earlier position means higher priority as base. With both codes listed, the base
        // index must be lower than the quote index. EUR/USD (0, 3) passes, USD/JPY (3, 6) passes,
        // and USD/GBP (3, 1) fails with InvalidCurrencyConvention.
        _priorityList = new List<string> { EUR, GBP, AUD, USD, CAD, CHF, JPY };
    }

    public ValidationResult Validate(object value)
    {
        if (value is not Tuple<string, string>(var baseCurrencyCode, var quoteCurrencyCode))
        {
            return ValidationResult.ValidResult;
        }

        if (baseCurrencyCode is null || quoteCurrencyCode is null)
        {
            return ValidationResult.ValidResult;
        }

        if (string.Equals(baseCurrencyCode, quoteCurrencyCode, StringComparison.InvariantCulture))
        {
            return new ValidationResult(false, DuplicateCurrencies);
        }

        // GBP/JPY fails here before ordering is looked at. The comparisons are case-sensitive, so
        // usd does not count as USD.
        if (baseCurrencyCode != USD && quoteCurrencyCode != USD)
        {
            return new ValidationResult(false, MustBeQuotedAgainstUsd);
        }

        // If either code is unlisted, ordering falls to the final check: USD/SEK is valid, while
        // SEK/USD is not.
        if (_priorityList.Contains(baseCurrencyCode) && _priorityList.Contains(quoteCurrencyCode))
        {
            var first = _priorityList.IndexOf(baseCurrencyCode);
            var second = _priorityList.IndexOf(quoteCurrencyCode);

            return first >= second
                ? new ValidationResult(false, InvalidCurrencyConvention)
                : ValidationResult.ValidResult;
        }

        // When a currency is not in the priority list, USD must be the base currency
        return baseCurrencyCode != USD
            ? new ValidationResult(false, InvalidCurrencyConvention)
            : ValidationResult.ValidResult;
    }
}
