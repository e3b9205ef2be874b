/*
 * Turns the admin hub's topics and the curve publisher's manual overrides into the streams and
 * snapshots that the rest of the GUI reads. The constructor wires each source once, through
 * Listen, into its own replay subject and, for some topics, a snapshot field. The Subscribe
 * methods ask the admin hub for four optional topics. A late subscriber gets the latest list at
 * once; before the first push a stream gives nothing, while its snapshot is an empty list.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Keeps the latest value of every admin topic (and of the curve publisher's manual overrides) in a
/// ReplaySubject(1) and a snapshot. Each push carries the full list; nulls are dropped, so no stream
/// ever emits null. The snapshot is set before the stream emits.
/// </summary>
public class CurveControlService : ICurveControlService
{
    /// <summary>
    /// Used only by the four Subscribe methods; the constructor uses its own parameter.
    /// </summary>
    private readonly IAdminApiHubConnection _adminApiHubConnection;
    /// <summary>
    /// Each ReplaySubject(1) buffers one value: a new push replaces the last list, and a new
    /// subscriber gets only the newest list, not the earlier ones.
    /// </summary>
    private readonly ReplaySubject<User> _currentUser = new(1);
    private readonly ReplaySubject<List<ManualCurveDefinition<MonthlyTenor>>> _manualOverrides = new(1);
    private readonly ReplaySubject<List<User>> _users = new(1);
    /// <summary>
    /// Snapshot fields start as empty lists, so their getters return an empty list, not null,
    /// before the first push. Each push replaces the whole list.
    /// </summary>
    private List<User> _usersSnapshot = new();
    private readonly ReplaySubject<List<CurrencyCode>> _currencyCodes = new(1);
    private List<CurrencyCode> _currencyCodesSnapshot = new();
    private readonly ReplaySubject<List<CurveGroup>> _curveGroups = new(1);
    private readonly ReplaySubject<List<ProductDefinition>> _productDefinitions = new(1);
    private List<ProductDefinition> _productDefinitionsSnapshot = new();
    private readonly ReplaySubject<List<Calendar>> _calendars = new(1);
    private List<Calendar> _calendarsSnapshot = new();
    private readonly ReplaySubject<List<PriceCurveDefinition>> _priceCurveDefinitions = new(1);
    private List<PriceCurveDefinition> _priceCurveDefinitionsSnapshot = new();
    private readonly ReplaySubject<List<ManualCurveDefinition<MonthlyTenor>>> _manualCurveDefinitions = new(1);
    private List<ManualCurveDefinition<MonthlyTenor>> _manualCurveDefinitionsSnapshot = new();
    private readonly ReplaySubject<List<ManualCurveDefinition<DailyTenor>>> _dailyOverrides = new(1);
    private readonly ReplaySubject<List<FlatPriceCurveDefinition<MonthlyTenor>>> _flatPriceCurveDefinitions = new(1);
    private readonly ReplaySubject<List<FxCurveDefinition>> _fxCurveDefinitions = new(1);
    private List<FxCurveDefinition> _fxCurveDefinitionsSnapshot = new();
    private readonly ReplaySubject<List<FxCurveSetting>> _fxCurveSettings = new(1);
    private List<FxCurveSetting> _fxCurveSettingsSnapshot = new();
    private readonly ReplaySubject<List<FxCurvePipsBuffer>> _fxCurvePipsBuffers = new(1);
    private readonly ReplaySubject<List<PriceCurveSetting>> _priceCurveSettings = new(1);
    private List<PriceCurveSetting> _priceCurveSettingsSnapshot = new();
    private readonly ReplaySubject<List<PublisherTenorPremium>> _publisherTenorPremiums = new(1);
    private readonly ReplaySubject<List<PriceCurvePremium>> _priceCurvePremiums = new(1);
    private readonly ReplaySubject<List<ChatIceMap>> _chatIceMaps = new(1);
    private readonly ReplaySubject<List<DynamicConfiguration>> _configuration = new(1);
    private List<DynamicConfiguration> _configurationSnapshot = new();
    private readonly ReplaySubject<List<MonthEndRollStatus>> _monthEndRollStatus = new(1);
    private List<MonthEndRollStatus> _monthEndRollStatusSnapshot = new();
    private readonly ReplaySubject<List<ServiceStatusNotification>> _serviceStatusNotifications = new(1);

    /// <summary>
    /// Registers one listener per source, and each Topic call registers its own hub handler for its
    /// method name. Listen keeps no handle, so the listeners stay for as long as the hub connection
    /// holds the handlers.
    /// </summary>
    public CurveControlService(IAdminApiHubConnection adminApiHubConnection, ICurvePublisherHubSubscriber curvePublisherHubSubscriber)
    {
        _adminApiHubConnection = adminApiHubConnection;
        // CurrentUserSnapshot stays null until the first user push, unlike the list snapshots,
        // which start empty.
        Listen(adminApiHubConnection.Topic<User>("CurrentUser"), _currentUser, user => CurrentUserSnapshot = user);
        // A no-op action marks a source that has a stream but no snapshot.
        Listen(curvePublisherHubSubscriber.ManualOverrides, _manualOverrides, _ => { });
        Listen(adminApiHubConnection.Topic<List<User>>("Users"), _users, value => _usersSnapshot = value);
        // CurrencyCodes, CurveGroups, ProductDefinitions and Calendars are the topics this class
        // subscribes to below. They are listened to from the start, but optional topics arrive
        // only after a Subscribe call. Until then their streams stay silent and their snapshots
        // stay empty.
        Listen(adminApiHubConnection.Topic<List<CurrencyCode>>("CurrencyCodes"), _currencyCodes, value => _currencyCodesSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<CurveGroup>>("CurveGroups"), _curveGroups, _ => { });
        Listen(adminApiHubConnection.Topic<List<ProductDefinition>>("ProductDefinitions"), _productDefinitions, value => _productDefinitionsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<Calendar>>("Calendars"), _calendars, value => _calendarsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<PriceCurveDefinition>>("PriceCurveDefinitions"), _priceCurveDefinitions, value => _priceCurveDefinitionsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<ManualCurveDefinition<MonthlyTenor>>>("ManualCurveDefinitions"), _manualCurveDefinitions, value => _manualCurveDefinitionsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<ManualCurveDefinition<DailyTenor>>>("DailyOverrides"), _dailyOverrides, _ => { });
        Listen(adminApiHubConnection.Topic<List<FlatPriceCurveDefinition<MonthlyTenor>>>("FlatPriceCurveDefinitions"), _flatPriceCurveDefinitions, _ => { });
        Listen(adminApiHubConnection.Topic<List<FxCurveDefinition>>("FxCurveDefinitions"), _fxCurveDefinitions, value => _fxCurveDefinitionsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<FxCurveSetting>>("FxCurveSettings"), _fxCurveSettings, value => _fxCurveSettingsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<FxCurvePipsBuffer>>("FxCurvePipsBuffers"), _fxCurvePipsBuffers, _ => { });
        Listen(adminApiHubConnection.Topic<List<PriceCurveSetting>>("PriceCurveSettings"), _priceCurveSettings, value => _priceCurveSettingsSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<PublisherTenorPremium>>("PublisherTenorPremiums"), _publisherTenorPremiums, _ => { });
        Listen(adminApiHubConnection.Topic<List<PriceCurvePremium>>("PriceCurvePremiums"), _priceCurvePremiums, _ => { });
        Listen(adminApiHubConnection.Topic<List<ChatIceMap>>("ChatIceMaps"), _chatIceMaps, _ => { });
        Listen(adminApiHubConnection.Topic<List<DynamicConfiguration>>("Configuration"), _configuration, value => _configurationSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<MonthEndRollStatus>>("MonthEndRollStatus"), _monthEndRollStatus, value => _monthEndRollStatusSnapshot = value);
        Listen(adminApiHubConnection.Topic<List<ServiceStatusNotification>>("ServiceStatusNotifications"), _serviceStatusNotifications, _ => { });
    }

    /// <summary>
    /// AsObservable hides the subject, so callers cannot push values into it.
    /// </summary>
    public IObservable<User> CurrentUser => _currentUser.AsObservable();

    public User CurrentUserSnapshot { get; private set; } = null!;

    public IObservable<List<ManualCurveDefinition<MonthlyTenor>>> ManualOverrides => _manualOverrides.AsObservable();

    public IObservable<List<User>> Users => _users.AsObservable();

    /// <summary>
    /// Snapshot getters return the stored list itself, the same instance the stream last emitted. A
    /// change one caller makes to it is seen by every other reader.
    /// </summary>
    public IEnumerable<User> GetUsersSnapshot() => _usersSnapshot;

    public IObservable<List<CurrencyCode>> CurrencyCodes => _currencyCodes.AsObservable();

    public IEnumerable<CurrencyCode> GetCurrencyCodesSnapshot() => _currencyCodesSnapshot;

    public IObservable<List<CurveGroup>> CurveGroups => _curveGroups.AsObservable();

    public IObservable<List<ProductDefinition>> ProductDefinitions => _productDefinitions.AsObservable();

    public IEnumerable<ProductDefinition> GetProductDefinitionsSnapshot() => _productDefinitionsSnapshot;

    public IObservable<List<Calendar>> Calendars => _calendars.AsObservable();

    public IEnumerable<Calendar> GetCalendarsSnapshot() => _calendarsSnapshot;

    public IObservable<List<PriceCurveDefinition>> PriceCurveDefinitions => _priceCurveDefinitions.AsObservable();

    public IEnumerable<PriceCurveDefinition> GetPriceCurveDefinitionsSnapshot() => _priceCurveDefinitionsSnapshot;

    public IObservable<List<ManualCurveDefinition<MonthlyTenor>>> ManualCurveDefinitions => _manualCurveDefinitions.AsObservable();

    public IEnumerable<ManualCurveDefinition<MonthlyTenor>> GetManualCurveDefinitionsSnapshot() => _manualCurveDefinitionsSnapshot;

    public IObservable<List<ManualCurveDefinition<DailyTenor>>> DailyOverrides => _dailyOverrides.AsObservable();

    public IObservable<List<FlatPriceCurveDefinition<MonthlyTenor>>> FlatPriceCurveDefinitions => _flatPriceCurveDefinitions.AsObservable();

    public IObservable<List<FxCurveDefinition>> FxCurveDefinitions => _fxCurveDefinitions.AsObservable();

    public IEnumerable<FxCurveDefinition> GetFxCurveDefinitionsSnapshot() => _fxCurveDefinitionsSnapshot;

    public IObservable<List<FxCurveSetting>> FxCurveSettings => _fxCurveSettings.AsObservable();

    public IEnumerable<FxCurveSetting> GetFxCurveSettingsSnapshot() => _fxCurveSettingsSnapshot;

    public IObservable<List<FxCurvePipsBuffer>> FxCurvePipsBuffers => _fxCurvePipsBuffers.AsObservable();

    public IObservable<List<PriceCurveSetting>> PriceCurveSettings => _priceCurveSettings.AsObservable();

    public IEnumerable<PriceCurveSetting> GetPriceCurveSettingsSnapshot() => _priceCurveSettingsSnapshot;

    public IObservable<List<PublisherTenorPremium>> PublisherTenorPremiums => _publisherTenorPremiums.AsObservable();

    public IObservable<List<PriceCurvePremium>> PriceCurvePremiums => _priceCurvePremiums.AsObservable();

    public IObservable<List<ChatIceMap>> ChatIceMaps => _chatIceMaps.AsObservable();

    public IObservable<List<DynamicConfiguration>> ConfigurationOnUpdate => _configuration.AsObservable();

    /// <summary>
    /// This getter returns List rather than IEnumerable, but it is still the stored instance.
    /// </summary>
    public List<DynamicConfiguration> GetConfigurationSnapshot() => _configurationSnapshot;

    public IObservable<List<MonthEndRollStatus>> MonthEndRollStatusOnUpdate => _monthEndRollStatus.AsObservable();

    public IEnumerable<MonthEndRollStatus> GetMonthEndRollStatusSnapshot() => _monthEndRollStatusSnapshot;

    public IObservable<List<ServiceStatusNotification>> ServiceStatusNotifications => _serviceStatusNotifications.AsObservable();

    /// <summary>
    /// Adds the topic to the admin hub's kept set and sends the request at once if connected,
    /// otherwise on the next connect. The set keeps one entry per topic, but each call made while
    /// connected sends the request again.
    /// </summary>
    public void SubscribeCurrencyCodes() => _adminApiHubConnection.Subscribe("CurrencyCodes");

    public void SubscribeCurveGroups() => _adminApiHubConnection.Subscribe("CurveGroups");

    public void SubscribeProductDefinitions() => _adminApiHubConnection.Subscribe("ProductDefinitions");

    public void SubscribeCalendars() => _adminApiHubConnection.Subscribe("Calendars");

    /// <summary>
    /// A null push changes nothing: the earlier snapshot and the replayed list stay as they were.
    /// Because setSnapshot runs first, a Calendars subscriber that calls GetCalendarsSnapshot
    /// inside its handler sees the list it was just given, not the previous one.
    /// </summary>
    private static void Listen<T>(IObservable<T> pushes, ReplaySubject<T> subject, Action<T> setSnapshot) where T : class =>
        pushes.Where(value => value != null)
              .Subscribe(value =>
              {
                  setSnapshot(value);
                  // OnNext runs the subscribers on the thread that delivered the push; nothing
                  // here moves the work to another thread.
                  subject.OnNext(value);
              });
}
