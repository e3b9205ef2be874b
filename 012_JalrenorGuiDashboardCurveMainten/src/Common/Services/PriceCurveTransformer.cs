/*
 * Copies a stored price curve definition into the editor's curve view model and editor state, and
 * resets both back to empty. TransformPriceCurve fills the curve's own fields, then hands the
 * definition's overrides to TransformOverrides and its product to TransformProduct, so all three
 * write into the same editor and curve objects. Each optional value also sets a matching flag on
 * ManualCurveOptionalFlags, and PriceCurveUpdateService reads those flags to decide which optional
 * values are sent on save. ClearPriceCurve undoes all of it, including the product details shown
 * beside the curve.
 */
using System.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public class PriceCurveTransformer : IPriceCurveTransformer
{
    public void TransformPriceCurve(PriceCurveEditorViewModel viewModel, PriceCurveViewModel priceCurve, PriceCurveDefinition priceCurveDefinition, List<CurveGroup> curveGroups)
    {
        priceCurve.Name = priceCurveDefinition.Name;
        priceCurve.Description = priceCurveDefinition.Description;
        // These lookups take the equal item from the editor's option lists, and a value missing
        // from a list becomes the element type's default rather than the stored value.
        priceCurve.CurveType = viewModel.CurveTypes.FirstOrDefault(c => c == priceCurveDefinition.CurveType);
        priceCurve.CurveRegion = viewModel.CurveRegions.FirstOrDefault(c => c == priceCurveDefinition.CurveRegion);
        priceCurve.DsxUnitOfMeasure = viewModel.UnitsOfMeasure.FirstOrDefault(u => u == priceCurveDefinition.DsxUnitOfMeasure);
        // The product is matched by Id, so a definition with no product, or one not in
        // ProductDefinitions, leaves no product selected.
        priceCurve.ProductDefinition = viewModel.ProductDefinitions.FirstOrDefault(p => p.Id == priceCurveDefinition.ProductDefinition?.Id);

        // A count of 0 is treated like a missing one: 0 or null gives a null count with the flag
        // off, while 12 stays 12 with the flag on.
        if (priceCurveDefinition.MaxPeriodCount != null && priceCurveDefinition.MaxPeriodCount != 0)
        {
            priceCurve.MaxPeriodCount = priceCurveDefinition.MaxPeriodCount;
            viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount = true;
        }
        else
        {
            priceCurve.MaxPeriodCount = null;
            viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount = false;
        }

        // The view model holds the inverse of the stored flag, and GetAction in
        // PriceCurveUpdateService negates it again on save.
        priceCurve.IncludePremiums = !priceCurveDefinition.ExcludePremiums;
        priceCurve.DsxLotSize = priceCurveDefinition.DsxLotSize;
        // The overrides object is read without a null check, so the definition must carry one even
        // when it sets nothing.
        TransformOverrides(viewModel, priceCurve, priceCurveDefinition.Overrides);
        TransformProduct(viewModel, priceCurveDefinition.ProductDefinition, curveGroups);
    }

    /// <summary>
    /// Each override group writes its value and its Apply flag together, so a flag ends up true
    /// exactly when the definition supplied that override, replacing any earlier state.
    /// </summary>
    static void TransformOverrides(PriceCurveEditorViewModel viewModel, PriceCurveViewModel priceCurve, PriceCurveDefinitionOverride overrides)
    {
        if (overrides.UnitOfMeasure != null)
        {
            priceCurve.OverrideUnitOfMeasure = viewModel.UnitsOfMeasure.FirstOrDefault(u => u == overrides.UnitOfMeasure);
            viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure = true;
        }
        else
        {
            priceCurve.OverrideUnitOfMeasure = null;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure = false;
        }

        priceCurve.OverrideLotSize = overrides.LotSize;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideLotSize = overrides.LotSize != null;

        if (overrides.Currency != null)
        {
            // The currency override is stored as an id and resolved to the CurrencyCodes entry
            // with that Id.
            priceCurve.OverrideCurrencyCode = viewModel.CurrencyCodes.FirstOrDefault(c => c.Id == overrides.Currency);
            viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency = true;
        }
        else
        {
            priceCurve.OverrideCurrencyCode = null;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency = false;
        }

        priceCurve.OverrideCurrencyDenominationFactor = overrides.CurrencyDenominationFactor;
        viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor = overrides.CurrencyDenominationFactor != null;

        if (overrides.Density != null)
        {
            // Unit and factor are set or cleared together under one density flag.
            priceCurve.OverrideDensityUnitOfVolume = viewModel.UnitsOfMeasure.FirstOrDefault(u => u == overrides.Density.UnitOfVolume);
            priceCurve.OverrideDensityFactor = overrides.Density.Factor;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity = true;
        }
        else
        {
            priceCurve.OverrideDensityUnitOfVolume = null;
            priceCurve.OverrideDensityFactor = null;
            viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity = false;
        }
    }

    /// <summary>
    /// Every read of the product is null-conditional, so a null product clears all product-derived
    /// editor fields instead of throwing.
    /// </summary>
    public void TransformProduct(PriceCurveEditorViewModel viewModel, ProductDefinition product, List<CurveGroup> curveGroups)
    {
        viewModel.ProductUnitOfMeasure = product?.UnitOfMeasure;
        viewModel.ProductLotSize = product?.LotSize;
        viewModel.ProductCurveGroupName = product?.CurveGroup?.Name;
        viewModel.ProductCurrencyCode = viewModel.CurrencyCodes.FirstOrDefault(c => c.Id == product?.Currency)?.Code;
        viewModel.ProductCurrencyDenominationFactor = product?.CurrencyDenominationFactor;
        viewModel.ProductDensityUnitOfVolume = product?.Density?.UnitOfVolume;
        viewModel.ProductDensityFactor = product?.Density?.Factor;
        viewModel.PricingTenorGroupType = product?.PricingTenorGroup;
        // The group name that remains comes from looking up the product's group id in curveGroups,
        // so it is null when that list lacks the group.
        viewModel.ProductCurveGroupName = curveGroups.FirstOrDefault(c => c.Id == product?.CurveGroup?.Id)?.Name;
    }

    public void ClearPriceCurve(PriceCurveEditorViewModel viewModel, PriceCurveViewModel priceCurve)
    {
        priceCurve.Name = null;
        priceCurve.Description = null;
        priceCurve.CurveType = null;
        priceCurve.CurveRegion = null;
        priceCurve.ProductDefinition = null;
        priceCurve.DsxUnitOfMeasure = null;
        priceCurve.MaxPeriodCount = null;
        // True here matches a definition whose ExcludePremiums is false.
        priceCurve.IncludePremiums = true;
        priceCurve.DsxLotSize = null;
        priceCurve.OverrideUnitOfMeasure = null;
        priceCurve.OverrideLotSize = null;
        priceCurve.OverrideCurrencyCode = null;
        priceCurve.OverrideCurrencyDenominationFactor = null;
        priceCurve.OverrideDensityUnitOfVolume = null;
        priceCurve.OverrideDensityFactor = null;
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
