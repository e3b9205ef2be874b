/*
 * Holds the table of per-property comparisons between a manual price curve view model and a stored
 * price curve definition. Each entry is keyed by a view model property name and pairs a getter,
 * which reads the matching value from the definition, with a static comparison that says whether
 * the view model holds the same value. Most comparisons are plain equality, but some normalise
 * first: null is treated as zero, a flag is inverted, ids are compared instead of objects, and
 * density factors are rounded.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

internal class ManualPriceCurveComparers : IManualPriceCurveComparers
{
    /// <summary>
    /// Number of decimal places kept when rounding density factors, so floating-point noise beyond
    /// the ninth place does not count as a change.
    /// </summary>
    private const int DensityFactorRounding = 9;
        
    /// <summary>
    /// Both density keys read the same Overrides.Density object, and each of their comparers then
    /// looks at a different field of it.
    /// </summary>
    public Dictionary<string, IPropertyComparer> Comparers { get; } = new()
    {
        [nameof(ManualPriceCurveViewModel.CurveType)] = new PropertyComparer<CurveType>(
            c => c.CurveType, CompareCurveType),
        [nameof(ManualPriceCurveViewModel.ProductDefinition)] = new PropertyComparer<ProductDefinition>(
            c => c.ProductDefinition, CompareProductDefinition),
        [nameof(ManualPriceCurveViewModel.CurveRegion)] = new PropertyComparer<CurveRegion>(
            c => c.CurveRegion, CompareCurveRegion),
        [nameof(ManualPriceCurveViewModel.MaxPeriodCount)] = new PropertyComparer<int?>(
            c => c.MaxPeriodCount, CompareMaxPeriodCount),
        [nameof(ManualPriceCurveViewModel.DsxUnitOfMeasure)] = new PropertyComparer<UnitOfMeasure?>(
            c => c.DsxUnitOfMeasure, CompareDsxUnitOfMeasure),
        [nameof(ManualPriceCurveViewModel.IncludePremiums)] = new PropertyComparer<bool>(
            c => c.ExcludePremiums, CompareIncludePremiums),
        [nameof(ManualPriceCurveViewModel.DsxLotSize)] = new PropertyComparer<int>(
            c => c.DsxLotSize, CompareDsxLotSize),
        [nameof(ManualPriceCurveViewModel.OverrideUnitOfMeasure)] = new PropertyComparer<UnitOfMeasure?>(
            c => c.Overrides.UnitOfMeasure, CompareOverrideUnitOfMeasure),
        [nameof(ManualPriceCurveViewModel.OverrideLotSize)] = new PropertyComparer<int?>(
            c => c.Overrides.LotSize, CompareOverrideLotSize),
        [nameof(ManualPriceCurveViewModel.OverrideCurrencyCode)] = new PropertyComparer<int?>(
            c => c.Overrides.Currency, CompareOverrideCurrency),
        [nameof(ManualPriceCurveViewModel.OverrideCurrencyDenominationFactor)] = new PropertyComparer<int?>(
            c => c.Overrides.CurrencyDenominationFactor, CompareOverrideCurrencyDenominationFactor),
        [nameof(ManualPriceCurveViewModel.OverrideDensityUnitOfVolume)] = new PropertyComparer<Density?>(
            c => c.Overrides.Density, CompareOverrideDensityUnitOfVolume),
        [nameof(ManualPriceCurveViewModel.OverrideDensityFactor)] = new PropertyComparer<Density?>(
            c => c.Overrides.Density, CompareOverrideDensityFactor),
        [nameof(ManualPriceCurveViewModel.AutoActivationTime)] = new PropertyComparer<TimeOnly?>(
            c => c.AutoActivationTime, CompareAutoActivationTime),
        [nameof(ManualPriceCurveViewModel.AutoDeactivationTime)] = new PropertyComparer<TimeOnly?>(
            c => c.AutoDeactivationTime, CompareAutoDeactivationTime),
        [nameof(ManualPriceCurveViewModel.AutoActivationHolidayCalendar)] = new PropertyComparer<int?>(
            c => c.AutoActivationHolidayCalendarId, CompareAutoActivationHolidayCalendar)
    };
        
    private static bool CompareCurveType(ManualPriceCurveViewModel viewModel, CurveType value)
        => viewModel.CurveType == value;
    
    /// <summary>
    /// Compared by Id rather than by reference, so a reloaded product with the same id still
    /// matches, and null on both sides also matches.
    /// </summary>
    private static bool CompareProductDefinition(ManualPriceCurveViewModel viewModel, ProductDefinition value)
        => viewModel.ProductDefinition?.Id == value?.Id;
    
    private static bool CompareCurveRegion(ManualPriceCurveViewModel viewModel, CurveRegion value)
        => viewModel.CurveRegion == value;
    
    /// <summary>
    /// Null and zero count as equal here: a view model value of null against a curve value of 0
    /// gives 0 == 0 and is treated as unchanged.
    /// </summary>
    private static bool CompareMaxPeriodCount(ManualPriceCurveViewModel viewModel, int? value)
        => ZeroIfNull(viewModel.MaxPeriodCount) == ZeroIfNull(value);
    
    private static bool CompareDsxUnitOfMeasure(ManualPriceCurveViewModel viewModel, UnitOfMeasure? value)
        => viewModel.DsxUnitOfMeasure == value;
    
    /// <summary>
    /// The curve stores ExcludePremiums while the view model has IncludePremiums, so the two match
    /// when they are opposite: ExcludePremiums true matches IncludePremiums false.
    /// </summary>
    private static bool CompareIncludePremiums(ManualPriceCurveViewModel viewModel, bool value)
        => viewModel.IncludePremiums == !value;
    
    private static bool CompareDsxLotSize(ManualPriceCurveViewModel viewModel, int value)
        => viewModel.DsxLotSize == value;
    
    private static bool CompareOverrideUnitOfMeasure(ManualPriceCurveViewModel viewModel, UnitOfMeasure? value)
        => viewModel.OverrideUnitOfMeasure == value;
    
    private static bool CompareOverrideLotSize(ManualPriceCurveViewModel viewModel, int? value)
        => viewModel.OverrideLotSize == value;
    
    /// <summary>
    /// The view model holds a currency object but the curve holds only its id, and a null currency
    /// object gives null, which matches a curve with no currency override.
    /// </summary>
    private static bool CompareOverrideCurrency(ManualPriceCurveViewModel viewModel, int? value)
        => viewModel.OverrideCurrencyCode?.Id == value;
    
    private static bool CompareOverrideCurrencyDenominationFactor(ManualPriceCurveViewModel viewModel, int? value) 
        => viewModel.OverrideCurrencyDenominationFactor == value;
    
    /// <summary>
    /// A curve with no density override yields a null unit of volume, which matches a view model
    /// that has none set.
    /// </summary>
    private static bool CompareOverrideDensityUnitOfVolume(ManualPriceCurveViewModel viewModel, Density? density)
        => viewModel.OverrideDensityUnitOfVolume == density?.UnitOfVolume;
    
    /// <summary>
    /// Both sides are rounded to nine places and converted to decimal before comparing, so
    /// 0.8500000000004 and 0.85 both become 0.85 and match, and null on both sides also matches.
    /// </summary>
    private static bool CompareOverrideDensityFactor(ManualPriceCurveViewModel viewModel, Density? density)
        => ConvertDensityFactor(viewModel.OverrideDensityFactor) == ConvertDensityFactor(density?.Factor);
    
    /// <summary>
    /// Two unset times match, a set time never matches an unset one, and two set times match only
    /// when they are equal.
    /// </summary>
    private static bool CompareAutoActivationTime(ManualPriceCurveViewModel viewModel, TimeOnly? value)
    {
        var viewModelTime = viewModel.AutoActivationTime;
        
        if (viewModelTime.HasValue != value.HasValue)
        {
            return false;
        }

        return !viewModelTime.HasValue || viewModelTime == value;
    }
    
    /// <summary>
    /// Applies the same rule as the activation time check to the deactivation time.
    /// </summary>
    private static bool CompareAutoDeactivationTime(ManualPriceCurveViewModel viewModel, TimeOnly? value)
    {
        var viewModelTime = viewModel.AutoDeactivationTime;
        
        if (viewModelTime.HasValue != value.HasValue)
        {
            return false;
        }

        return !viewModelTime.HasValue || viewModelTime == value;
    }
    
    /// <summary>
    /// Compared by the calendar id, which selecting a calendar and loading a curve both set, so no
    /// calendar matches a null id.
    /// </summary>
    private static bool CompareAutoActivationHolidayCalendar(ManualPriceCurveViewModel? viewModel, int? value)
        => viewModel?.AutoActivationHolidayCalendarId == value;
    

    private static decimal? ConvertDensityFactor(double? densityFactor)
        => densityFactor == null ? null : (decimal)Math.Round(densityFactor.Value, DensityFactorRounding);

    /// <summary>
    /// Lets CompareMaxPeriodCount treat a missing period count as zero.
    /// </summary>
    private static int ZeroIfNull(int? value)
        => value ?? 0;
}
