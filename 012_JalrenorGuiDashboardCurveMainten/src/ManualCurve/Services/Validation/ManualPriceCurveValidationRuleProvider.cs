/*
 * Builds the field-by-field validation rules for a price curve definition, keyed by the
 * definition's property names. Each call to GetRules empties and refills one shared dictionary,
 * creating a fresh duplicate-name rule from the factory and initializing it with the curve id, or
 * null for a new curve. The other fields get plain rule instances carrying their error messages.
 * The returned dictionary is the provider's own instance, so a later call replaces what an earlier
 * caller received.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation.Rules;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation
{
    public class ManualPriceCurveValidationRuleProvider : IManualPriceCurveValidationRuleProvider
    {
        /// <summary>
        /// Source of a new duplicate-name rule on every GetRules call, so each rule set gets its
        /// own initialized instance.
        /// </summary>
        private readonly IServiceFactory<IDuplicateNameValidationRule> _duplicationNameRuleFactory;

        /// <summary>
        /// Reused across calls rather than rebuilt, which is why GetRules must clear it before
        /// adding.
        /// </summary>
        private Dictionary<string, IList<IValidationRule>> ValidationRules { get; } =
            new();

        public ManualPriceCurveValidationRuleProvider(
            IServiceFactory<IDuplicateNameValidationRule> duplicationNameRuleFactory)
        {
            _duplicationNameRuleFactory = duplicationNameRuleFactory;
        }

        public Dictionary<string, IList<IValidationRule>> GetRules(int? priceCurveDefinitionId = null)
        {
            // Without this, the second call would throw, because Dictionary.Add rejects a key that
            // is already present.
            ValidationRules.Clear();
            // Initialize receives the definition id when one is given and null otherwise.
            var duplicateNameRule = _duplicationNameRuleFactory.Create();
            if (priceCurveDefinitionId != null)
                duplicateNameRule.Initialize(priceCurveDefinitionId);
            else
                duplicateNameRule.Initialize(null);

            // Keys come from nameof, so they always equal the PriceCurveDefinition property names
            // and follow any rename. Name has three rules, checked in this list order; the others
            // have one each.
            ValidationRules.Add(nameof(PriceCurveDefinition.Name), new List<IValidationRule>
            {
                new EmptyStringValidationRule("Name cannot be blank"),
                new NameValidationRule(),
                duplicateNameRule
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.Description), new List<IValidationRule>
            {
                new EmptyStringValidationRule("Description cannot be blank")
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.CurveRegion), new List<IValidationRule>
            {
                new CurveRegionValidationRule()
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.DsxLotSize), new List<IValidationRule>
            {
                new LotSizeValidationRule()
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.DsxUnitOfMeasure), new List<IValidationRule>
            {
                new UnitOfMeasureValidationRule()
            });

            // MaxPeriodCount and OverrideLotSize share the positive integer rule, each with its
            // own message.
            ValidationRules.Add(nameof(PriceCurveDefinition.MaxPeriodCount), new List<IValidationRule>
            {
                new PositiveIntegerValidationRule("Maximum Tenor Periods must be non zero")
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.OverrideUnitOfMeasure), new List<IValidationRule>
            {
                new UnitOfMeasureValidationRule(),
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.OverrideLotSize), new List<IValidationRule>
            {
                new PositiveIntegerValidationRule("Lot Size must be non zero")
            });

            ValidationRules.Add(nameof(PriceCurveDefinition.OverrideCurrencyCode), new List<IValidationRule>
            {
                new CurrencyCodeValidationRule()
            });

            // The only field given the non-negative integer rule; the other numeric overrides use
            // positive rules.
            ValidationRules.Add(nameof(PriceCurveDefinition.OverrideCurrencyDenominationFactor),
                new List<IValidationRule>
                {
                    new NonNegativeIntegerValidationRule("Required Currency Denomination Factor")
                });

            ValidationRules.Add(nameof(PriceCurveDefinition.OverrideDensityUnitOfVolume),
                new List<IValidationRule>
                {
                    new UnitOfMeasureValidationRule(),
                });

            // The density factor is a double, so it gets the double variant of the positive rule.
            ValidationRules.Add(nameof(PriceCurveDefinition.OverrideDensityFactor),
                new List<IValidationRule>
                {
                    new PositiveDoubleValidationRule("Density Factor must be non zero")
                });

            // The same dictionary instance is returned on every call, so its contents hold only
            // until the next GetRules call.
            return ValidationRules;
        }
    }
}
