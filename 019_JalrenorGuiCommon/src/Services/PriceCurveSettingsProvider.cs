/*
 * Keeps the latest publication setting for each curve id, built from the curve control service's
 * pushes, and replays the current map to every subscriber. The constructor subscribes at once.
 * Each non-null push is folded by Fold into a fresh dictionary, which the behavior subject then
 * emits. Dispose ends the upstream subscription before it disposes the subject.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Folds each settings push into the latest setting per curve: a pushed setting replaces the one
/// held for its curve, and one marked Deleted removes it.
/// </summary>
public sealed class PriceCurveSettingsProvider : IPriceCurveSettingsProvider, IDisposable
{
    /// <summary>
    /// Starts with null, so anyone who subscribes before the first push receives null first;
    /// PriceCurveSettingObserver filters that out.
    /// </summary>
    private readonly BehaviorSubject<Dictionary<int, PriceCurveSetting>> _settings = new(null!);
    private readonly IDisposable _subscription;

    public PriceCurveSettingsProvider(ICurveControlService curveControlService)
    {
        _subscription = curveControlService.PriceCurveSettings
            .Where(settings => settings != null)
            .Scan(new Dictionary<int, PriceCurveSetting>(), Fold)
            .Subscribe(settings => _settings.OnNext(settings));
    }

    public IObservable<Dictionary<int, PriceCurveSetting>> PriceCurveSettings => _settings;

    private static Dictionary<int, PriceCurveSetting> Fold(Dictionary<int, PriceCurveSetting> current, List<PriceCurveSetting> update)
    {
        // Copies current instead of changing it, so a map already emitted never changes under its
        // subscribers. Example: current {1: A} with update [B for 1 marked Deleted, C for 2] gives
        // {2: C}.
        var next = new Dictionary<int, PriceCurveSetting>(current);
        foreach (var setting in update)
        {
            if (setting.Status == EntityStatus.Deleted)
                next.Remove(setting.PriceCurveDefinitionId);
            else
                next[setting.PriceCurveDefinitionId] = setting;
        }
        return next;
    }

    public void Dispose()
    {
        _subscription.Dispose();
        _settings.Dispose();
    }
}
