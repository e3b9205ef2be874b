/*
 * Builds the table of validation rules for a price curve definition's editable fields, keyed by
 * field name, with each key holding an ordered list of rules. Every GetRules call clears one
 * dictionary owned by the provider, refills it and returns that same instance. The duplicate-name
 * rule comes from a factory and is initialized with the optional definition id. All other rules
 * are constructed directly with fixed messages.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation.Rules;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;

internal class PriceCurveValidationRuleProvider : IPriceCurveValidationRuleProvider
{
    private readonly IServiceFactory<IDuplicateNameValidationRule> _duplicationNameRuleFactory;

    public PriceCurveValidationRuleProvider(
        IServiceFactory<IDuplicateNameValidationRule> duplicationNameRuleFactory)
    {
        _duplicationNameRuleFactory = duplicationNameRuleFactory;
    }

    /// <summary>
    /// A single instance shared across calls, so a map returned earlier is emptied and refilled by
    /// the next GetRules call.
    /// </summary>
    private Dictionary<string, IList<IValidationRule>> ValidationRules { get; } = new();

    public Dictionary<string, IList<IValidationRule>> GetRules(int? priceCurveDefinitionId = null)
    {
        // Dictionary.Add throws on an existing key, so without this clear a second call would fail
        // at "Name".
        ValidationRules.Clear();

        // A new duplicate-name rule is created on each call, so an id given on one call is not
        // carried into the next.
        var duplicateNameValidationRule = _duplicationNameRuleFactory.Create();

        if (priceCurveDefinitionId.HasValue)
        {
            duplicateNameValidationRule.Initialize(priceCurveDefinitionId);
        }
        else
        {
            duplicateNameValidationRule.Initialize(null);
        }

        // The Name key gets three rules, kept in this list order: the blank check,
        // NameValidationRule, then the duplicate-name rule.
        ValidationRules.Add("Name", new List<IValidationRule>
        {
            new EmptyStringValidationRule("Name cannot be blank"),
            new NameValidationRule(),
            duplicateNameValidationRule
        });

        ValidationRules.Add("Description", new List<IValidationRule>
        {
            new EmptyStringValidationRule("Description cannot be blank")
        });

        ValidationRules.Add("CurveRegion", new List<IValidationRule>
        {
            new CurveRegionValidationRule()
        });

        ValidationRules.Add("DsxLotSize", new List<IValidationRule>
        {
            new LotSizeValidationRule()
        });

        ValidationRules.Add("DsxUnitOfMeasure", new List<IValidationRule>
        {
            new UnitOfMeasureValidationRule()
        });

        ValidationRules.Add("MaxPeriodCount", new List<IValidationRule>
        {
            new PositiveIntegerValidationRule("Maximum Tenor Periods must be non zero")
        });

        ValidationRules.Add("OverrideUnitOfMeasure", new List<IValidationRule>
        {
            new UnitOfMeasureValidationRule()
        });

        ValidationRules.Add("OverrideLotSize", new List<IValidationRule>
        {
            new PositiveIntegerValidationRule("Lot Size must be non zero")
        });

        ValidationRules.Add("OverrideCurrencyCode", new List<IValidationRule>
        {
            new CurrencyCodeValidationRule()
        });

        // Unlike the other numeric overrides, this field uses a non-negative rule rather than a
        // positive one.
        ValidationRules.Add("OverrideCurrencyDenominationFactor", new List<IValidationRule>
        {
            new NonNegativeIntegerValidationRule("Required Currency Denomination Factor")
        });

        ValidationRules.Add("OverrideDensityUnitOfVolume", new List<IValidationRule>
        {
            new UnitOfMeasureValidationRule()
        });

        ValidationRules.Add("OverrideDensityFactor", new List<IValidationRule>
        {
            new PositiveDoubleValidationRule("Density Factor must be non zero")
        });

        // The caller receives the shared dictionary itself, not a copy.
        return ValidationRules;
    }
}
