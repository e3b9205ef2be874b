// Stand-in for the backend server: the in-memory state, seeded from a JSON data file and changed only by the admin writes.
using System.Collections;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Serialization;
using Newtonsoft.Json;

namespace JalrenorServer;

public class ServerState
{
    /// <summary>Topics pushed to every admin hub connection on connect and on change.</summary>
    public static readonly string[] DefaultTopics =
    [
        nameof(Users), nameof(PriceCurveDefinitions), nameof(ManualCurveDefinitions), nameof(DailyOverrides),
        nameof(FlatPriceCurveDefinitions), nameof(FxCurveDefinitions), nameof(FxCurveSettings), nameof(FxCurvePipsBuffers),
        nameof(PriceCurveSettings), nameof(PublisherTenorPremiums), nameof(PriceCurvePremiums), nameof(ChatIceMaps),
        nameof(Configuration), nameof(MonthEndRollStatus), nameof(ServiceStatusNotifications)
    ];

    /// <summary>Topics pushed only to the connections that subscribed them.</summary>
    public static readonly string[] SubscribeTopics = [nameof(CurrencyCodes), nameof(CurveGroups), nameof(ProductDefinitions), nameof(Calendars)];

    [JsonIgnore]
    public object Sync { get; } = new();

    public List<User> Users { get; set; } = [];
    public List<CurveGroup> CurveGroups { get; set; } = [];
    public List<CurrencyCode> CurrencyCodes { get; set; } = [];
    public List<Calendar> Calendars { get; set; } = [];
    public List<ProductDefinition> ProductDefinitions { get; set; } = [];
    public List<PriceCurveDefinition> PriceCurveDefinitions { get; set; } = [];
    public List<ManualCurveDefinition<MonthlyTenor>> ManualCurveDefinitions { get; set; } = [];
    public List<ManualCurveDefinition<DailyTenor>> DailyOverrides { get; set; } = [];
    public List<FlatPriceCurveDefinition<MonthlyTenor>> FlatPriceCurveDefinitions { get; set; } = [];
    public List<FxCurveDefinition> FxCurveDefinitions { get; set; } = [];
    public List<FxCurveSetting> FxCurveSettings { get; set; } = [];
    public List<FxCurvePipsBuffer> FxCurvePipsBuffers { get; set; } = [];
    public List<PriceCurveSetting> PriceCurveSettings { get; set; } = [];
    public List<PublisherTenorPremium> PublisherTenorPremiums { get; set; } = [];
    public List<PriceCurvePremium> PriceCurvePremiums { get; set; } = [];
    public List<ChatIceMap> ChatIceMaps { get; set; } = [];
    public List<DynamicConfiguration> Configuration { get; set; } = [];
    public List<MonthEndRollStatus> MonthEndRollStatus { get; set; } = [];
    public List<ServiceStatusNotification> ServiceStatusNotifications { get; set; } = [];

    /// <summary>Seeded mid prices of the price curves (the base the published overrides sit on).</summary>
    public List<SeedCurvePrices> CurvePrices { get; set; } = [];

    /// <summary>Seeded monthly mids of the FX curves.</summary>
    public List<SeedFxPrices> FxPrices { get; set; } = [];

    /// <summary>
    /// Reads the seed file. The first admin user takes <paramref name="adminUserName"/> as its user name when one is given.
    /// </summary>
    public static ServerState Load(string path, string adminUserName)
    {
        var state = JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(path), JsonSettingsFactory.Create());
        var admin = state.Users.Find(u => u.IsAdmin);
        if (admin != null && !string.IsNullOrEmpty(adminUserName))
        {
            state.Users[state.Users.IndexOf(admin)] = CopyUser(admin, adminUserName, admin.SpreadMultiplier, admin.ChatTenorSelections);
        }

        return state;
    }

    public User FindUser(string userName)
    {
        lock (Sync)
        {
            return Users.Find(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public User FindUser(int id)
    {
        lock (Sync)
        {
            return Users.Find(u => u.Id == id);
        }
    }

    /// <summary>A copy of the topic's current list, or null for a name that is no topic.</summary>
    public IList Topic(string topic)
    {
        if (!DefaultTopics.Contains(topic) && !SubscribeTopics.Contains(topic))
        {
            return null;
        }

        lock (Sync)
        {
            var list = (IList)GetType().GetProperty(topic)!.GetValue(this)!;
            var copy = (IList)Activator.CreateInstance(list.GetType())!;
            foreach (var item in list)
            {
                copy.Add(item);
            }

            return copy;
        }
    }

    public static User CopyUser(User u, string userName, double spreadMultiplier, List<UserChatTenorSelection> chatTenorSelections) =>
        new(u.Id, userName, u.DisplayName, u.IsAdmin, u.IsEnabled, spreadMultiplier, u.WarnAfterInactivityMinutes,
            u.ErrorAfterInactivityMinutes, u.CurveGroupPermissions, u.CurveRegionPermissions, u.FxCurvePermissions,
            chatTenorSelections, u.AuthorisationUserPermissions) { IsPublisher = u.IsPublisher, IsEomRoll = u.IsEomRoll };
}
