// Stand-in for the backend server: applies each admin write to the state and pushes the changed topics and curves.
// A rejected write throws InvalidOperationException with the reason shown to the user; a publish that would leave a
// formula curve unpriceable is refused with the pricing failures. A draft is named <name>_DRAFT until approved.
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalrenorServer;

/// <summary>
/// Entities deserializes a list and upserts it into a ServerState list keyed by an id selector, or
/// passes derived curve definitions to PublishOverrides; Actions deserializes a list of actions and
/// runs each through Each, joining their warnings. Every write changes state only inside a lock on
/// _state.Sync and awaits its Broadcaster pushes after leaving it, topics first, with some then
/// requesting a reprice. Records are replaced through Clone, a JSON round trip that merges an
/// anonymous object of changes, replacing arrays and keeping nulls. New ids are one past the
/// largest in the list, and Workflow moves drafts between pending, active and delete states.
/// </summary>
public class AdminWrites
{
    private static readonly JsonSerializer Serializer = JsonSerializer.Create(JsonSettingsFactory.Create());
    private const string DraftPostfix = "_DRAFT";

    private readonly ServerState _state;
    private readonly CurvePricer _pricer;
    private readonly Broadcaster _broadcaster;
    private readonly TimeProvider _clock;

    public AdminWrites(ServerState state, CurvePricer pricer, Broadcaster broadcaster, TimeProvider clock)
    {
        _state = state;
        _pricer = pricer;
        _broadcaster = broadcaster;
        _clock = clock;
    }

    public static T Read<T>(string body) => JsonConvert.DeserializeObject<T>(body, JsonSettingsFactory.Create());

    /// <summary>A copy of <paramref name="item"/> with the members named in <paramref name="changes"/> replaced.</summary>
    public static T Clone<T>(T item, object changes)
    {
        var json = JObject.FromObject(item, Serializer);
        json.Merge(JObject.FromObject(changes, Serializer), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });
        return json.ToObject<T>(Serializer);
    }

    public Task<AdminApiResult> Entities(string type, bool add, string body) => type switch
    {
        nameof(PriceCurveSetting) => Store(body, s => s.PriceCurveSettings, x => x.PriceCurveDefinitionId, add, true, nameof(ServerState.PriceCurveSettings)),
        nameof(FxCurveSetting) => Store(body, s => s.FxCurveSettings, x => x.FxCurveDefinitionId, add, true, nameof(ServerState.FxCurveSettings)),
        nameof(PublisherTenorPremium) => Store(body, s => s.PublisherTenorPremiums, x => x.Id, add, true, nameof(ServerState.PublisherTenorPremiums)),
        nameof(PriceCurvePremium) => Store(body, s => s.PriceCurvePremiums, x => x.PriceCurveId, add, false, nameof(ServerState.PriceCurvePremiums)),
        nameof(DynamicConfiguration) => Store(body, s => s.Configuration, x => x.Id, add, false, nameof(ServerState.Configuration)),
        nameof(FxCurvePipsBuffer) => Store(body, s => s.FxCurvePipsBuffers, x => x.FxCurveId, add, true, nameof(ServerState.FxCurvePipsBuffers)),
        nameof(CurrencyCode) => Store(body, s => s.CurrencyCodes, x => x.Id, add, false, nameof(ServerState.CurrencyCodes)),
        nameof(ProductDefinition) => Store(body, s => s.ProductDefinitions, x => x.Id, add, false, nameof(ServerState.ProductDefinitions)),
        nameof(DerivedCurveDefinition) => PublishOverrides(Read<List<DerivedCurveDefinition>>(body)),
        _ => throw new InvalidOperationException($"Unknown entity type {type}")
    };

    public Task<AdminApiResult> Actions(string type, string body, User caller) => type switch
    {
        nameof(SetCurvePublishingControls) => Each(Read<List<SetCurvePublishingControls>>(body), a => SetPublishing(a.TargetType, a.CurveId, null, a.IsPublishable, a.IsTradeable, a.IsVisible, a.IsExternallySourced, a.ExternallySourcedInactivityTimeoutMinutes)),
        nameof(AssumeCurveOwnership) => Each(Read<List<AssumeCurveOwnership>>(body), a => AssumeOwnership(a, caller)),
        nameof(SetSpreadMultiplier) => Each(Read<List<SetSpreadMultiplier>>(body), SetSpreadMultiplier),
        nameof(CurveWorkflowAction) => Each(Read<List<CurveWorkflowAction>>(body), a => Workflow(a, caller)),
        nameof(ManagePriceCurveDefinitionAction) => Each(Read<List<ManagePriceCurveDefinitionAction>>(body), a => ManagePriceCurve(a, caller)),
        nameof(ManageFxCurveDefinitionAction) => Each(Read<List<ManageFxCurveDefinitionAction>>(body), a => ManageFxCurve(a, caller)),
        _ => throw new InvalidOperationException($"Unknown action {type}")
    };

    /// <summary>Update replaces the entity with the same key (or appends it); add appends, giving a new id where it is 0.</summary>
    private async Task<AdminApiResult> Store<T>(string body, Func<ServerState, List<T>> list, Func<T, int> key, bool add, bool reprice, string topic)
    {
        var items = Read<List<T>>(body);
        lock (_state.Sync)
        {
            var target = list(_state);
            foreach (var received in items)
            {
                var item = add && key(received) == 0 ? Clone(received, new { Id = NextId(target.Select(key)) }) : received;
                if (add && target.Exists(t => key(t) == key(item)))
                {
                    throw new InvalidOperationException($"{typeof(T).Name} {key(item)} already exists");
                }

                Upsert(target, item, t => key(t) == key(item));
            }
        }

        await _broadcaster.Topics(topic);
        if (reprice)
        {
            await _broadcaster.Reprice();
        }

        return AdminApiResult.Success();
    }

    private static int NextId(IEnumerable<int> ids) => ids.DefaultIfEmpty(0).Max() + 1;

    /// <summary>
    /// Replaces the manual curves' overrides and narratives (monthly or daily) and re-prices them; refused when a formula
    /// curve naming one of them can't be priced.
    /// </summary>
    private async Task<AdminApiResult> PublishOverrides(List<DerivedCurveDefinition> definitions)
    {
        var failures = _pricer.FormulaFailures(definitions
            .Select(d => d.MonthlyDefinition?.ManualCurveDefinition.PriceCurveDefinitionId ?? d.DailyDefinition.ManualCurveDefinition.PriceCurveDefinitionId).ToList());
        if (failures.Count > 0)
        {
            return AdminApiResult.Failure("Pricing failed", failures);
        }

        var changed = new List<ManualCurveDefinition<MonthlyTenor>>();
        var dailyChanged = false;
        lock (_state.Sync)
        {
            foreach (var definition in definitions)
            {
                if (definition.MonthlyDefinition != null)
                {
                    var manual = Clone(definition.MonthlyDefinition.ManualCurveDefinition, new { Timestamp = DateTime.UtcNow });
                    Upsert(_state.ManualCurveDefinitions, manual, m => m.Id == manual.Id);
                    changed.Add(manual);
                }

                if (definition.DailyDefinition != null)
                {
                    var daily = Clone(definition.DailyDefinition.ManualCurveDefinition, new { Timestamp = DateTime.UtcNow });
                    Upsert(_state.DailyOverrides, daily, m => m.Id == daily.Id);
                    dailyChanged = true;
                }
            }
        }

        if (changed.Count > 0)
        {
            await _broadcaster.Topics(nameof(ServerState.ManualCurveDefinitions));
            await _broadcaster.ManualOverrides(changed);
        }

        if (dailyChanged)
        {
            await _broadcaster.Topics(nameof(ServerState.DailyOverrides));
        }

        await _broadcaster.Reprice();
        return AdminApiResult.Success();
    }

    private static void Upsert<T>(List<T> list, T item, Predicate<T> match)
    {
        var index = list.FindIndex(match);
        if (index >= 0)
        {
            list[index] = item;
        }
        else
        {
            list.Add(item);
        }
    }

    /// <summary>Runs each action in turn; the warnings of all of them are joined.</summary>
    private static async Task<AdminApiResult> Each<T>(List<T> actions, Func<T, Task<string>> apply)
    {
        var warnings = new List<string>();
        foreach (var action in actions)
        {
            var warning = await apply(action);
            if (!string.IsNullOrEmpty(warning))
            {
                warnings.Add(warning);
            }
        }

        return AdminApiResult.Success(warnings.Count > 0 ? string.Join(Environment.NewLine, warnings) : null);
    }

    private async Task<string> SetPublishing(ActionTargetType target, int curveId, int? publisherId, bool isPublishable, bool isTradeable, bool isVisible, bool isExternallySourced, int? timeout)
    {
        lock (_state.Sync)
        {
            if (target == ActionTargetType.FxCurve)
            {
                var index = _state.FxCurveSettings.FindIndex(s => s.FxCurveDefinitionId == curveId);
                if (index < 0)
                {
                    throw new InvalidOperationException($"FX curve {curveId} has no settings");
                }

                var fx = _state.FxCurveSettings[index];
                _state.FxCurveSettings[index] = new FxCurveSetting(fx.FxCurveDefinitionId, publisherId ?? fx.PublisherId, fx.SpreadMultiplier, isPublishable, isTradeable, fx.Status);
            }
            else
            {
                var index = _state.PriceCurveSettings.FindIndex(s => s.PriceCurveDefinitionId == curveId);
                if (index < 0)
                {
                    throw new InvalidOperationException($"Price curve {curveId} has no settings");
                }

                var s = _state.PriceCurveSettings[index];
                _state.PriceCurveSettings[index] = new PriceCurveSetting(s.PriceCurveDefinitionId, publisherId ?? s.PublisherId, isPublishable, isTradeable, isVisible,
                    s.UseInactivityTimeout, isExternallySourced, timeout, s.ParentCurveDefinitionId, s.Status) { Id = s.Id };
            }
        }

        await _broadcaster.Topics(target == ActionTargetType.FxCurve ? nameof(ServerState.FxCurveSettings) : nameof(ServerState.PriceCurveSettings));
        await _broadcaster.Reprice();
        return null;
    }

    /// <summary>The caller becomes the publisher; with InheritMargins the former publisher's tenor premiums are copied to the caller.</summary>
    private async Task<string> AssumeOwnership(AssumeCurveOwnership action, User caller)
    {
        if (action.InheritMargins && action.TargetType == ActionTargetType.PriceCurve)
        {
            lock (_state.Sync)
            {
                // The action names the new publisher; the former one is whoever publishes the curve until now.
                var formerPublisherId = _state.PriceCurveSettings.Find(s => s.PriceCurveDefinitionId == action.CurveId)?.PublisherId;
                var former = _state.PublisherTenorPremiums.Find(p => p.PriceCurveId == action.CurveId && p.PublisherId == formerPublisherId);
                if (former != null && !_state.PublisherTenorPremiums.Exists(p => p.PriceCurveId == action.CurveId && p.PublisherId == caller.Id))
                {
                    _state.PublisherTenorPremiums.Add(former with { Id = NextId(_state.PublisherTenorPremiums.Select(p => p.Id)), PublisherId = caller.Id });
                }
            }

            await _broadcaster.Topics(nameof(ServerState.PublisherTenorPremiums));
        }

        return await SetPublishing(action.TargetType, action.CurveId, caller.Id, action.IsPublishable, action.IsTradeable, action.IsVisible,
            action.IsExternallySourced, action.ExternallySourcedInactivityTimeoutMinutes);
    }

    /// <summary>Clamps the multiplier to [1.0, 2.0] (with a warning when clamped) and widens that publisher's spreads.</summary>
    private async Task<string> SetSpreadMultiplier(SetSpreadMultiplier action)
    {
        var multiplier = Math.Clamp(action.SpreadMultiplier, 1.0, 2.0);
        lock (_state.Sync)
        {
            var index = _state.Users.FindIndex(u => u.Id == action.UserId);
            if (index < 0)
            {
                throw new InvalidOperationException($"User {action.UserId} does not exist");
            }

            var user = _state.Users[index];
            _state.Users[index] = ServerState.CopyUser(user, user.UserName, multiplier, user.ChatTenorSelections);
        }

        await _broadcaster.Topics(nameof(ServerState.Users));
        await _broadcaster.CurrentUser(action.UserId);
        await _broadcaster.Reprice();
        return multiplier != action.SpreadMultiplier ? $"Spread multiplier {action.SpreadMultiplier} is out of range; set to {multiplier}" : null;
    }

    private async Task<string> Workflow(CurveWorkflowAction action, User caller)
    {
        lock (_state.Sync)
        {
            if (action.CurveType == AdminCurveType.Fx)
            {
                Workflow(_state.FxCurveDefinitions, action, caller, d => d.Name, d => d.Status, d => d.PendingCurveId);
            }
            else
            {
                Workflow(_state.PriceCurveDefinitions, action, caller, d => d.Name, d => d.Status, d => d.PendingCurveId);
                _state.ManualCurveDefinitions.RemoveAll(m => !_state.PriceCurveDefinitions.Exists(c => c.Id == m.PriceCurveDefinitionId));
                _state.PriceCurvePremiums.RemoveAll(p => !_state.PriceCurveDefinitions.Exists(c => c.Id == p.PriceCurveId));
            }
        }

        await _broadcaster.Topics(action.CurveType == AdminCurveType.Fx
            ? [nameof(ServerState.FxCurveDefinitions)]
            : [nameof(ServerState.PriceCurveDefinitions), nameof(ServerState.ManualCurveDefinitions), nameof(ServerState.PriceCurvePremiums)]);
        await _broadcaster.Reprice();
        return null;
    }

    /// <summary>
    /// Approve: a new draft goes Active; a modify draft replaces its original (same id) and is dropped; a delete draft is removed.
    /// Reject/CancelDraft: a new draft is dropped; a modify draft is dropped and its original released; a delete draft goes Active again.
    /// MarkForDelete: the curve becomes a delete draft. A curve going Active takes its plain name and no actioning user.
    /// </summary>
    private static void Workflow<T>(List<T> list, CurveWorkflowAction action, User caller, Func<T, string> name, Func<T, EntityStatus> status,
                                    Func<T, int?> pendingCurveId) where T : IIdentifiable
    {
        var index = list.FindIndex(d => d.Id == action.CurveId);
        if (index < 0)
        {
            throw new InvalidOperationException($"Curve {action.CurveId} does not exist");
        }

        var definition = list[index];
        var originalIndex = list.FindIndex(d => pendingCurveId(d) == action.CurveId);
        switch (action.OperationType, status(definition))
        {
            case (WorkflowOperationType.MarkForDelete, _):
                list[index] = Clone(definition, new { Status = EntityStatus.DeleteDraft, ActionedByUserId = caller.Id });
                break;
            case (WorkflowOperationType.Approve, EntityStatus.DeleteDraft):
                list.RemoveAt(index);
                break;
            case (WorkflowOperationType.Approve, EntityStatus.PendingUpdate) when originalIndex >= 0:
                list[originalIndex] = Clone(definition, new { list[originalIndex].Id, Name = PlainName(name(definition)), Status = EntityStatus.Active, PendingCurveId = (int?)null, ActionedByUserId = (int?)null });
                list.RemoveAt(index);
                break;
            case (WorkflowOperationType.Approve, _):
                list[index] = Clone(definition, new { Name = PlainName(name(definition)), Status = EntityStatus.Active, PendingCurveId = (int?)null, ActionedByUserId = (int?)null });
                break;
            case (_, EntityStatus.DeleteDraft):
                list[index] = Clone(definition, new { Status = EntityStatus.Active, ActionedByUserId = (int?)null });
                break;
            case (_, EntityStatus.PendingNew or EntityStatus.PendingUpdate):
                if (originalIndex >= 0)
                {
                    list[originalIndex] = Clone(list[originalIndex], new { PendingCurveId = (int?)null });
                }

                list.RemoveAt(index);
                break;
            default:
                throw new InvalidOperationException($"Curve {action.CurveId} has no draft to {action.OperationType}");
        }
    }

    private static string PlainName(string name) => name.EndsWith(DraftPostfix, StringComparison.Ordinal) ? name[..^DraftPostfix.Length] : name;

    /// <summary>
    /// Create makes a new PendingNew definition; Update makes a PendingUpdate draft copy and marks the original with its id.
    /// The draft has an empty premium of its own.
    /// </summary>
    private async Task<string> ManagePriceCurve(ManagePriceCurveDefinitionAction a, User caller)
    {
        lock (_state.Sync)
        {
            var curves = _state.PriceCurveDefinitions;
            if (curves.Exists(c => c.Id != a.PriceCurveDefinitionId && c.PendingCurveId == null && string.Equals(c.Name, a.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException($"A price curve named {a.Name} already exists");
            }

            var product = _state.ProductDefinitions.Find(p => p.Id == a.ProductDefinitionId)
                          ?? throw new InvalidOperationException($"Product {a.ProductDefinitionId} does not exist");
            var originalIndex = a.OperationType == OperationType.Update ? curves.FindIndex(c => c.Id == a.PriceCurveDefinitionId) : -1;
            if (a.OperationType == OperationType.Update && originalIndex < 0)
            {
                throw new InvalidOperationException($"Price curve {a.PriceCurveDefinitionId} does not exist");
            }

            var basis = originalIndex >= 0 ? curves[originalIndex] : new PriceCurveDefinition { PricingTenor = TenorType.Monthly };
            var draft = Clone(basis, new
            {
                Id = NextId(curves.Select(c => c.Id)),
                Name = a.Name.Trim() + DraftPostfix,
                a.Description,
                a.PriceFormula,
                ProductDefinition = product,
                a.CurveRegion,
                CurveType = a.PriceCurveType,
                a.DsxUnitOfMeasure,
                a.DsxLotSize,
                a.ExcludePremiums,
                a.MaxPeriodCount,
                a.Overrides,
                a.AutoActivationTime,
                a.AutoDeactivationTime,
                a.AutoActivationHolidayCalendarId,
                Status = originalIndex >= 0 ? EntityStatus.PendingUpdate : EntityStatus.PendingNew,
                PendingCurveId = (int?)null,
                ActionedByUserId = caller.Id
            });
            curves.Add(draft);
            if (originalIndex >= 0)
            {
                curves[originalIndex] = Clone(curves[originalIndex], new { PendingCurveId = draft.Id });
            }

            _state.PriceCurvePremiums.Add(new PriceCurvePremium(draft.Id, [], [], new PriceCurveFees(draft.Id, 0, 0, 0, 0, 0)));

            // A manual curve's draft is a manual curve too (the dashboard tells manual curves by their manual definitions).
            if (a.CurveType == AdminCurveType.Manual)
            {
                _state.ManualCurveDefinitions.Add(new ManualCurveDefinition<MonthlyTenor>(draft.Id, a.Name, draft.Description, draft.Id, caller.Id,
                    [], null, DateTime.UtcNow, null, null, null, null, draft.AutoActivationHolidayCalendarId));
            }
        }

        await _broadcaster.Topics(nameof(ServerState.PriceCurveDefinitions), nameof(ServerState.ManualCurveDefinitions), nameof(ServerState.PriceCurvePremiums));
        return null;
    }

    private async Task<string> ManageFxCurve(ManageFxCurveDefinitionAction a, User caller)
    {
        lock (_state.Sync)
        {
            var curves = _state.FxCurveDefinitions;
            if (curves.Exists(c => c.Id != a.FxCurveId && c.PendingCurveId == null && c.BaseCurrencyId == a.BaseCurrencyId && c.QuoteCurrencyId == a.QuoteCurrencyId))
            {
                throw new InvalidOperationException("An FX curve for this currency pair already exists");
            }

            var originalIndex = a.OperationType == OperationType.Update ? curves.FindIndex(c => c.Id == a.FxCurveId) : -1;
            if (a.OperationType == OperationType.Update && originalIndex < 0)
            {
                throw new InvalidOperationException($"FX curve {a.FxCurveId} does not exist");
            }

            string Code(int id) => _state.CurrencyCodes.Find(c => c.Id == id)?.Code ?? id.ToString();
            var draft = new FxCurveDefinition
            {
                Id = NextId(curves.Select(c => c.Id)),
                Name = Code(a.BaseCurrencyId) + Code(a.QuoteCurrencyId),
                Description = $"{Code(a.BaseCurrencyId)}/{Code(a.QuoteCurrencyId)}",
                BaseCurrencyId = a.BaseCurrencyId,
                QuoteCurrencyId = a.QuoteCurrencyId,
                PeriodCount = a.PeriodCount,
                IsMarketDataFeed = originalIndex >= 0 && curves[originalIndex].IsMarketDataFeed,
                ActionedByUserId = caller.Id,
                Status = originalIndex >= 0 ? EntityStatus.PendingUpdate : EntityStatus.PendingNew
            };
            curves.Add(draft);
            if (originalIndex >= 0)
            {
                curves[originalIndex] = Clone(curves[originalIndex], new { PendingCurveId = draft.Id });
            }
        }

        await _broadcaster.Topics(nameof(ServerState.FxCurveDefinitions));
        return null;
    }

    /// <summary>Replaces the user's chat tenor selections and pushes the user.</summary>
    public async Task<AdminApiResult> UpdateUserChatTenors(User received)
    {
        lock (_state.Sync)
        {
            var index = _state.Users.FindIndex(u => u.Id == received.Id);
            if (index < 0)
            {
                throw new InvalidOperationException($"User {received.Id} does not exist");
            }

            var user = _state.Users[index];
            _state.Users[index] = ServerState.CopyUser(user, user.UserName, user.SpreadMultiplier, received.ChatTenorSelections ?? []);
        }

        await _broadcaster.Topics(nameof(ServerState.Users));
        await _broadcaster.CurrentUser(received.Id);
        return AdminApiResult.Success();
    }

    /// <summary>
    /// Roll: every manual curve drops its overrides up to the current roll month and that month's status becomes Complete.
    /// Reset: the current roll month's status becomes Reset.
    /// </summary>
    public async Task<AdminApiResult> MonthEndRoll(MonthEndRoll roll)
    {
        // The roll month is that of the last weekday, as the dashboard counts it.
        var now = _clock.GetLocalNow().DateTime;
        var today = now.Date.AddDays(now.DayOfWeek switch { DayOfWeek.Saturday => -1, DayOfWeek.Sunday => -2, _ => 0 });
        var rollMonth = new DateOnly(today.Year, today.Month, DateTime.DaysInMonth(today.Year, today.Month));
        var rollTenor = new MonthlyTenor(today);
        List<ManualCurveDefinition<MonthlyTenor>> rolled = null;
        lock (_state.Sync)
        {
            if (!roll.IsResetMonthEndRoll)
            {
                rolled = _state.ManualCurveDefinitions
                    .Select(m => Clone(m, new { Overrides = m.Overrides.Where(p => p.Tenor > rollTenor).ToList(), Timestamp = DateTime.UtcNow }))
                    .ToList();
                _state.ManualCurveDefinitions = rolled;
            }

            var status = new MonthEndRollStatus(rollMonth, roll.IsResetMonthEndRoll ? RollStatus.Reset : RollStatus.Complete, now);
            Upsert(_state.MonthEndRollStatus, status, s => s.RollMonth == rollMonth);
        }

        await _broadcaster.Topics(nameof(ServerState.MonthEndRollStatus));
        if (rolled != null)
        {
            await _broadcaster.Topics(nameof(ServerState.ManualCurveDefinitions));
            await _broadcaster.ManualOverrides(rolled);
            await _broadcaster.Reprice();
        }

        return AdminApiResult.Success();
    }
}
