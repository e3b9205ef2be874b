/*
 * Defines comparers that decide, property by property, whether an edited product view model still
 * matches a stored product definition. Each entry pairs a getter reading a value from the
 * definition with a function that checks it against the matching view model property. The keys are
 * view model property names, so they line up with property-change notifications. Curve group and
 * currency compare by id. Both density entries read the whole Density object and check one part of
 * it each.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

internal class ProductComparers : IProductComparers
{
    /// <summary>
    /// Rounding the density factor to nine decimal places before comparing makes doubles that
    /// differ only beyond that point, such as 0.8500000000001 and 0.85, compare as equal.
    /// </summary>
    private const int DensityFactorRounding = 9;

    /// <summary>
    /// Gets the dictionary of property comparers.
    /// </summary>
    public Dictionary<string, IPropertyComparer> Comparers { get; } = new()
    {
        {
            nameof(ProductViewModel.UnitOfMeasure),
            new PropertyComparer<UnitOfMeasure?>(c => c.UnitOfMeasure, CompareUnitOfMeasure)
        }, {
            nameof(ProductViewModel.LotSize),
            new PropertyComparer<int?>(c => c.LotSize, CompareLotSize)
        }, {
            nameof(ProductViewModel.CurveGroup),
            new PropertyComparer<int?>(c => c.CurveGroup.Id, CompareCurveGroup)
        }, {
            nameof(ProductViewModel.CurrencyCode),
            new PropertyComparer<int?>(c => c.Currency, CompareCurrency)
        }, {
            nameof(ProductViewModel.CurrencyDenominationFactor),
            new PropertyComparer<int?>(c => c.CurrencyDenominationFactor, CompareCurrencyDenominationFactor)
        }, {
            nameof(ProductViewModel.DensityUnitOfMeasure),
            new PropertyComparer<Density>(c => c.Density, CompareDensityUnitOfVolume)
        }, {
            nameof(ProductViewModel.DensityFactor),
            new PropertyComparer<Density>(c => c.Density, CompareDensityFactor)
        }, {
            nameof(ProductViewModel.PricingTenorGroup),
            new PropertyComparer<PricingTenorGroupType?>(c => c.PricingTenorGroup,
                (viewModel, value) => viewModel.PricingTenorGroup == value)
        }, {
            nameof(ProductViewModel.PriceStep),
            new PropertyComparer<int?>(c => c.PriceStep, ComparePriceStep)
        }, {
            nameof(ProductViewModel.Precision),
            new PropertyComparer<int?>(c => c.Precision, ComparePrecision)
        }
    };

    private static bool ComparePriceStep(ProductViewModel viewModel, int? value)
    {
        return viewModel.PriceStep == value;
    }

    private static bool ComparePrecision(ProductViewModel viewModel, int? value)
    {
        return viewModel.Precision == value;
    }

    private static bool CompareCurveGroup(ProductViewModel viewModel, int? value)
    {
        // With no curve group on the view model the id is null, which equals a null stored value,
        // so an empty selection over an empty value counts as unchanged.
        return viewModel.CurveGroup?.Id == value;
    }

    private static bool CompareUnitOfMeasure(ProductViewModel viewModel, UnitOfMeasure? value)
    {
        return viewModel.UnitOfMeasure == value;
    }

    private static bool CompareLotSize(ProductViewModel viewModel, int? value)
    {
        return viewModel.LotSize == value;
    }

    private static bool CompareCurrency(ProductViewModel viewModel, int? value)
    {
        // Compares the selected currency's id with the stored currency number. A missing selection
        // only matches a null stored value.
        return viewModel.CurrencyCode?.Id == value;
    }

    private static bool CompareCurrencyDenominationFactor(ProductViewModel viewModel, int? value)
    {
        return viewModel.CurrencyDenominationFactor == value;
    }


    private static bool CompareDensityUnitOfVolume(ProductViewModel viewModel, Density? density)
    {
        var viewUnit = viewModel.DensityUnitOfMeasure;
        // A missing Density gives a null unit, so it matches a view model that has no density unit
        // selected.
        var productUnit = density?.UnitOfVolume;

        return viewUnit == productUnit;
    }

    private static bool CompareDensityFactor(ProductViewModel viewModel, Density? density)
    {
        var viewFactor = ConvertDensityFactor(viewModel.DensityFactor);
        var productFactor = ConvertDensityFactor(density?.Factor);

        return viewFactor == productFactor;
    }

    private static decimal? ConvertDensityFactor(double? densityFactor)
    {
        // The value is rounded first and then converted to decimal, so equality is exact on the
        // rounded value. Null stays null, so two missing factors are equal, while a missing factor
        // and 0 are not.
        return densityFactor != null
            ? new decimal(Math.Round(densityFactor.Value, DensityFactorRounding))
            : null;
    }
}
