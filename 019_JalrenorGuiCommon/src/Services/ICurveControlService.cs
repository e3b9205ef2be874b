using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// The reference and control data the backend pushes. Each stream replays its latest value to late
/// subscribers and never emits null; each snapshot is the latest value (empty before the first push,
/// except <see cref="CurrentUserSnapshot"/>, which is null until log-on).
/// </summary>
public interface ICurveControlService
{
    IObservable<User> CurrentUser { get; }

    User CurrentUserSnapshot { get; }

    IObservable<List<User>> Users { get; }

    IEnumerable<User> GetUsersSnapshot();

    IObservable<List<CurrencyCode>> CurrencyCodes { get; }

    IEnumerable<CurrencyCode> GetCurrencyCodesSnapshot();

    void SubscribeCurrencyCodes();

    IObservable<List<CurveGroup>> CurveGroups { get; }

    void SubscribeCurveGroups();

    IObservable<List<ProductDefinition>> ProductDefinitions { get; }

    IEnumerable<ProductDefinition> GetProductDefinitionsSnapshot();

    void SubscribeProductDefinitions();

    IObservable<List<Calendar>> Calendars { get; }

    IEnumerable<Calendar> GetCalendarsSnapshot();

    void SubscribeCalendars();

    IObservable<List<PriceCurveDefinition>> PriceCurveDefinitions { get; }

    IEnumerable<PriceCurveDefinition> GetPriceCurveDefinitionsSnapshot();

    IObservable<List<ManualCurveDefinition<MonthlyTenor>>> ManualCurveDefinitions { get; }

    IEnumerable<ManualCurveDefinition<MonthlyTenor>> GetManualCurveDefinitionsSnapshot();

    /// <summary>
    /// The manual curves whose overrides were just published, from the curve publisher.
    /// </summary>
    IObservable<List<ManualCurveDefinition<MonthlyTenor>>> ManualOverrides { get; }

    IObservable<List<ManualCurveDefinition<DailyTenor>>> DailyOverrides { get; }

    IObservable<List<FlatPriceCurveDefinition<MonthlyTenor>>> FlatPriceCurveDefinitions { get; }

    IObservable<List<FxCurveDefinition>> FxCurveDefinitions { get; }

    IEnumerable<FxCurveDefinition> GetFxCurveDefinitionsSnapshot();

    IObservable<List<FxCurveSetting>> FxCurveSettings { get; }

    IEnumerable<FxCurveSetting> GetFxCurveSettingsSnapshot();

    IObservable<List<FxCurvePipsBuffer>> FxCurvePipsBuffers { get; }

    IObservable<List<PriceCurveSetting>> PriceCurveSettings { get; }

    IEnumerable<PriceCurveSetting> GetPriceCurveSettingsSnapshot();

    IObservable<List<PublisherTenorPremium>> PublisherTenorPremiums { get; }

    IObservable<List<PriceCurvePremium>> PriceCurvePremiums { get; }

    IObservable<List<ChatIceMap>> ChatIceMaps { get; }

    IObservable<List<DynamicConfiguration>> ConfigurationOnUpdate { get; }

    List<DynamicConfiguration> GetConfigurationSnapshot();

    IObservable<List<MonthEndRollStatus>> MonthEndRollStatusOnUpdate { get; }

    IEnumerable<MonthEndRollStatus> GetMonthEndRollStatusSnapshot();

    IObservable<List<ServiceStatusNotification>> ServiceStatusNotifications { get; }
}
