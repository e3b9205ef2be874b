/*
 * Defines how each editable curve property on a PriceCurveViewModel is checked against the saved
 * PriceCurveDefinition. Every dictionary entry pairs a getter that reads the value from the
 * definition with a static predicate that compares it to the matching view-model property. The
 * predicate returns true when the two agree. Callers look entries up by key and call Compare
 * through the IPriceCurvePropertyComparer interface. The predicates decide how nulls, type
 * mismatches and rounding are handled, so two values that differ in form can still count as equal.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes
{
    public class PriceCurveComparers : IPriceCurveComparers
    {
        /// <summary>
        /// Number of decimal places kept when density factors are rounded before comparison.
        /// </summary>
        private const int DensityFactorRounding = 9;

        /// <summary>
        /// Each key is used elsewhere as the view-model property name to watch. The
        /// "IncludePremiums" entry reads the definition's ExcludePremiums, and its predicate
        /// inverts it. The two density entries both read the whole Density object, and each
        /// compares a different part of it.
        /// </summary>
        public Dictionary<string, IPriceCurvePropertyComparer> Comparers { get; } = new()
        {
            {
                "CurveType",
                new PriceCurvePropertyComparer<CurveType>(c => c.CurveType, CompareCurveType)
            },
            {
                "ProductDefinition",
                new PriceCurvePropertyComparer<ProductDefinition?>(c => c.ProductDefinition,
                    CompareProductDefinition)
            },
            {
                "CurveRegion",
                new PriceCurvePropertyComparer<CurveRegion>(c => c.CurveRegion, CompareCurveRegion)
            },
            {
                "MaxPeriodCount",
                new PriceCurvePropertyComparer<int?>(c => c.MaxPeriodCount, CompareMaxPeriodCount)
            },
            {
                "DsxUnitOfMeasure",
                new PriceCurvePropertyComparer<UnitOfMeasure?>(c => c.DsxUnitOfMeasure, CompareDsxUnitOfMeasure)
            },
            {
                "IncludePremiums",
                new PriceCurvePropertyComparer<bool>(c => c.ExcludePremiums, CompareIncludePremiums)
            },
            {
                "DsxLotSize",
                new PriceCurvePropertyComparer<int>(c => c.DsxLotSize, CompareDsxLotSize)
            },
            {
                "OverrideUnitOfMeasure",
                new PriceCurvePropertyComparer<UnitOfMeasure?>(c => c.Overrides.UnitOfMeasure,
                    CompareOverrideUnitOfMeasure)
            },
            {
                "OverrideLotSize",
                new PriceCurvePropertyComparer<int?>(c => c.Overrides.LotSize, CompareOverrideLotSize)
            },
            {
                "OverrideCurrencyCode",
                new PriceCurvePropertyComparer<int?>(c => c.Overrides.Currency, CompareOverrideCurrency)
            },
            {
                "OverrideCurrencyDenominationFactor",
                new PriceCurvePropertyComparer<int?>(c => c.Overrides.CurrencyDenominationFactor,
                    CompareOverrideCurrencyDenominationFactor)
            },
            {
                "OverrideDensityUnitOfVolume",
                new PriceCurvePropertyComparer<Density?>(c => c.Overrides.Density,
                    CompareOverrideDensityUnitOfVolume)
            },
            {
                "OverrideDensityFactor",
                new PriceCurvePropertyComparer<Density?>(c => c.Overrides.Density, CompareOverrideDensityFactor)
            }
        };

        private static bool CompareCurveType(PriceCurveViewModel viewModel, CurveType value)
        {
            var curveType = viewModel.CurveType;

            return curveType == value;
        }

        /// <summary>
        /// Compares by Id only, so two different instances with the same Id match. Null on both
        /// sides also matches, because both Ids are null.
        /// </summary>
        private static bool CompareProductDefinition(PriceCurveViewModel viewModel, ProductDefinition? value)
        {
            var productDefinition = viewModel.ProductDefinition;

            var productDefinitionId = productDefinition?.Id;
            var valueId = value?.Id;

            return productDefinitionId == valueId;
        }

        private static bool CompareCurveRegion(PriceCurveViewModel viewModel, CurveRegion value)
        {
            var curveRegion = viewModel.CurveRegion;
            return curveRegion == value;
        }

        /// <summary>
        /// Null is treated as 0, so a null on one side and 0 on the other count as equal. For
        /// example, view model null and definition 0 gives 0 == 0, which is true.
        /// </summary>
        private static bool CompareMaxPeriodCount(PriceCurveViewModel viewModel, int? value)
        {
            return ZeroIfNull(viewModel.MaxPeriodCount) == ZeroIfNull(value);
        }

        private static bool CompareDsxUnitOfMeasure(PriceCurveViewModel viewModel, UnitOfMeasure? value)
        {
            var dsxUnitOfMeasure = viewModel.DsxUnitOfMeasure;
            return dsxUnitOfMeasure == value;
        }

        /// <summary>
        /// The view model stores the opposite flag to the definition. ExcludePremiums true matches
        /// IncludePremiums false.
        /// </summary>
        private static bool CompareIncludePremiums(PriceCurveViewModel viewModel, bool value)
        {
            return viewModel.IncludePremiums == !value;
        }

        /// <summary>
        /// An unset view-model lot size never matches, because the definition's value is a
        /// non-nullable int.
        /// </summary>
        private static bool CompareDsxLotSize(PriceCurveViewModel viewModel, int value)
        {
            var dsxLotSize = viewModel.DsxLotSize;
            return dsxLotSize.HasValue
                   && dsxLotSize == value;
        }

        private static bool CompareOverrideUnitOfMeasure(PriceCurveViewModel viewModel, UnitOfMeasure? value)
        {
            var overrideUnitOfMeasure = viewModel.OverrideUnitOfMeasure;
            return overrideUnitOfMeasure == value;
        }

        private static bool CompareOverrideLotSize(PriceCurveViewModel viewModel, int? value)
        {
            var overrideLotSize = viewModel.OverrideLotSize;
            return overrideLotSize == value;
        }

        /// <summary>
        /// The view model holds a currency object, and the definition holds only its int Id. A null
        /// object matches only a definition value with no value.
        /// </summary>
        private static bool CompareOverrideCurrency(PriceCurveViewModel viewModel, int? value)
        {
            var overrideCurrency = viewModel.OverrideCurrencyCode;
            return overrideCurrency != null
                ? overrideCurrency.Id == value
                : !value.HasValue;
        }

        private static bool CompareOverrideCurrencyDenominationFactor(PriceCurveViewModel viewModel, int? value)
        {
            var overrideCurrencyDenominationFactor = viewModel.OverrideCurrencyDenominationFactor;
            return overrideCurrencyDenominationFactor == value;
        }

        /// <summary>
        /// A null density on the definition is compared as a null unit of volume.
        /// </summary>
        private static bool CompareOverrideDensityUnitOfVolume(PriceCurveViewModel viewModel, Density? density)
        {
            var viewModelOverrideDensityUnitOfVolume = viewModel.OverrideDensityUnitOfVolume;
            return viewModelOverrideDensityUnitOfVolume == density?.UnitOfVolume;
        }

        /// <summary>
        /// Both factors are rounded to DensityFactorRounding places and converted to decimal before
        /// comparison. This way, floating-point noise such as 0.8500000000001 against 0.85 still
        /// counts as equal.
        /// </summary>
        private static bool CompareOverrideDensityFactor(PriceCurveViewModel viewModel, Density? density)
        {
            var viewModelOverrideDensityFactor = ConvertDensityFactor(viewModel.OverrideDensityFactor);
            var converted = ConvertDensityFactor(density?.Factor);
            return viewModelOverrideDensityFactor == converted;
        }

        /// <summary>
        /// Null stays null, so two missing factors compare equal.
        /// </summary>
        private static decimal? ConvertDensityFactor(double? densityFactor)
        {
            if (!densityFactor.HasValue)
            {
                return null;
            }

            return new decimal(Math.Round(densityFactor.Value, DensityFactorRounding));
        }

        private static int ZeroIfNull(int? value)
        {
            return value ?? 0;
        }
    }
}
