/*
 * Copies a loaded price curve definition into the manual curve editor's view model, and can reset
 * the same fields. TransformPriceCurve fills the editable ManualPriceCurve values first, then
 * TransformOverrides sets each override together with its Apply flag in ManualCurveOptionalFlags,
 * and TransformProduct fills the read-only product values last. Most choice fields are resolved by
 * looking up a matching entry in the view model's option lists, so those lists need to be filled
 * before the call. Where nothing matches, FirstOrDefault leaves the list type's default.
 * ClearPriceCurve blanks all of these fields, clears every Apply flag, and sets IncludePremiums
 * back to true.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

internal class ManualPriceCurveTransformer : IManualPriceCurveTransformer
{
    public void TransformPriceCurve(ManualCurveEditorViewModel viewModel, PriceCurveDefinition priceCurveDefinition, List<CurveGroup> curveGroups)
    {
        viewModel.ManualPriceCurve.Name = priceCurveDefinition.Name;
        viewModel.ManualPriceCurve.Description = priceCurveDefinition.Description;
        // The value is taken from the CurveTypes list rather than copied directly, so a type
        // missing from the list gives the default instead of an unlisted value; the two lines
        // below follow the same pattern.
        viewModel.ManualPriceCurve.CurveType = viewModel.CurveTypes.FirstOrDefault(c => c == priceCurveDefinition.CurveType);
        viewModel.ManualPriceCurve.CurveRegion = viewModel.CurveRegions.FirstOrDefault(c => c == priceCurveDefinition.CurveRegion);
        viewModel.ManualPriceCurve.DsxUnitOfMeasure = viewModel.UnitsOfMeasure.FirstOrDefault(u => u == priceCurveDefinition.DsxUnitOfMeasure);
        // Products are matched by Id, so the editor holds the list's own ProductDefinition
        // instance; when the definition has no product, its Id is compared against null.
        viewModel.ManualPriceCurve.ProductDefinition = viewModel.ProductDefinitions.FirstOrDefault(p => p.Id == priceCurveDefinition.ProductDefinition?.Id);
        // A count of 0 is treated like a missing count. For example, 0 gives a null count with the
        // flag off, and 12 gives 12 with the flag on.
        if (priceCurveDefinition.MaxPeriodCount != null && priceCurveDefinition.MaxPeriodCount != 0)
        {
            viewModel.ManualPriceCurve.MaxPeriodCount = priceCurveDefinition.MaxPeriodCount;
            viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount = true;
        }
        else
        {
            viewModel.ManualPriceCurve.MaxPeriodCount = null;
            viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount = false;
        }
        // The contract stores an exclusion and the editor stores an inclusion. ExcludePremiums
        // true becomes IncludePremiums false, and the update service inverts it back when saving.
        viewModel.ManualPriceCurve.IncludePremiums = !priceCurveDefinition.ExcludePremiums;
        viewModel.ManualPriceCurve.DsxLotSize = priceCurveDefinition.DsxLotSize;
        viewModel.ManualPriceCurve.AutoActivationTime = priceCurveDefinition.AutoActivationTime;
        viewModel.ManualPriceCurve.AutoDeactivationTime = priceCurveDefinition.AutoDeactivationTime;
        viewModel.ManualPriceCurve.AutoActivationHolidayCalendarId = priceCurveDefinition.AutoActivationHolidayCalendarId;

        // Overrides is dereferenced without a null check, so the definition must always carry an
        // override object.
        TransformOverrides(viewModel, priceCurveDefinition.Overrides);
        // Product values are filled after the curve fields so the read-only product defaults match
        // the definition just loaded.
        TransformProduct(viewModel, priceCurveDefinition.ProductDefinition, curveGroups);
    }

    private static void TransformOverrides(ManualCurveEditorViewModel viewModel, PriceCurveDefinitionOverride overrides)
    {
        // Each override is paired with its Apply flag, and the flag is on exactly when the stored
        // override has a value.
        if (overrides.UnitOfMeasure != null)
        {
            viewModel.ManualPriceCurve.OverrideUnitOfMeasure = viewModel.UnitsOfMeasure.FirstOrDefault(u => u == overrides.UnitOfMeasure);
            viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure = true;
        }
        else
        {
            viewModel.ManualPriceCurve.OverrideUnitOfMeasure = null;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure = false;
        }

        viewModel.ManualPriceCurve.OverrideLotSize = overrides.LotSize;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideLotSize = overrides.LotSize.HasValue;

        if (overrides.Currency != null)
        {
            // Currency is stored as an id and resolved to the matching CurrencyCodes entry. If no
            // entry matches, the override becomes null while the flag stays true.
            viewModel.ManualPriceCurve.OverrideCurrencyCode = viewModel.CurrencyCodes.FirstOrDefault(c => c.Id == overrides.Currency);
            viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency = true;
        }
        else
        {
            viewModel.ManualPriceCurve.OverrideCurrencyCode = null;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency = false;
        }

        viewModel.ManualPriceCurve.OverrideCurrencyDenominationFactor = overrides.CurrencyDenominationFactor;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor = overrides.CurrencyDenominationFactor != null;

        // The volume unit and the factor of the density are set or cleared together, under one
        // flag.
        if (overrides.Density != null)
        {
            viewModel.ManualPriceCurve.OverrideDensityUnitOfVolume = viewModel.UnitsOfMeasure.FirstOrDefault(u => u == overrides.Density.UnitOfVolume);
            viewModel.ManualPriceCurve.OverrideDensityFactor = overrides.Density.Factor;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity = true;
        }
        else
        {
            viewModel.ManualPriceCurve.OverrideDensityUnitOfVolume = null;
            viewModel.ManualPriceCurve.OverrideDensityFactor = null;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity = false;
        }
    }

    /// <summary>
    /// Fills the product-level defaults shown beside the overrides. When product is null, every
    /// value here becomes null through the null-conditional chain.
    /// </summary>
    public void TransformProduct(ManualCurveEditorViewModel viewModel, ProductDefinition? product, List<CurveGroup> curveGroups)
    {
        viewModel.ProductUnitOfMeasure = product?.UnitOfMeasure;
        viewModel.ProductLotSize = product?.LotSize;
        viewModel.ProductCurveGroupName = product?.CurveGroup?.Name;
        // The currency id is looked up in CurrencyCodes and only its Code is kept; a missing
        // product or an unmatched id gives null.
        viewModel.ProductCurrencyCode = viewModel.CurrencyCodes.FirstOrDefault(c => c.Id == product?.Currency)?.Code;
        viewModel.ProductCurrencyDenominationFactor = product?.CurrencyDenominationFactor;
        viewModel.ProductDensityUnitOfVolume = product?.Density?.UnitOfVolume;
        viewModel.ProductDensityFactor = product?.Density?.Factor;
        viewModel.PricingTenorGroupType = product?.PricingTenorGroup;
        // This replaces the name assigned from product.CurveGroup above with the name of the
        // curveGroups entry that has the same Id. If no entry matches, the name becomes null.
        viewModel.ProductCurveGroupName = curveGroups.FirstOrDefault(c => c.Id == product?.CurveGroup?.Id)?.Name;
    }

    public void ClearPriceCurve(ManualCurveEditorViewModel viewModel)
    {
        viewModel.ManualPriceCurve.Name = null;
        viewModel.ManualPriceCurve.Description = null;
        viewModel.ManualPriceCurve.CurveType = null;
        viewModel.ManualPriceCurve.CurveRegion = null;
        viewModel.ManualPriceCurve.ProductDefinition = null;
        viewModel.ManualPriceCurve.DsxUnitOfMeasure = null;

        viewModel.ManualPriceCurve.MaxPeriodCount = null;
        // This is the inverse of ExcludePremiums being false, so a cleared editor starts with
        // premiums included.
        viewModel.ManualPriceCurve.IncludePremiums = true;
        viewModel.ManualPriceCurve.DsxLotSize = null;

        viewModel.ManualPriceCurve.OverrideUnitOfMeasure = null;
        viewModel.ManualPriceCurve.OverrideLotSize = null;
        viewModel.ManualPriceCurve.OverrideCurrencyCode = null;
        viewModel.ManualPriceCurve.OverrideCurrencyDenominationFactor = null;
        viewModel.ManualPriceCurve.OverrideDensityUnitOfVolume = null;
        viewModel.ManualPriceCurve.OverrideDensityFactor = null;

        viewModel.ManualPriceCurve.AutoActivationTime = null;
        viewModel.ManualPriceCurve.AutoDeactivationTime = null;
        viewModel.ManualPriceCurve.AutoActivationHolidayCalendarId = null;

        viewModel.PricingTenorGroupType = null;

        viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount = false;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure = false;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideLotSize = false;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency = false;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor = false;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity = false;

        viewModel.ProductUnitOfMeasure = null;
        viewModel.ProductLotSize = null;
        viewModel.ProductCurrencyCode = null;
        viewModel.ProductCurrencyDenominationFactor = null;
        viewModel.ProductDensityUnitOfVolume = null;
        viewModel.ProductDensityFactor = null;
        viewModel.ProductCurveGroupName = null;
    }
}
