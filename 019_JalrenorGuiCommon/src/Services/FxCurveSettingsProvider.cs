/*
 * Runs a Scan over non-null FX settings pushes, keeping a dictionary keyed by FxCurveDefinitionId,
 * and republishes its values as a new list on a null-seeded BehaviorSubject after every push.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Folds each FX settings push into the latest setting per FX curve, as
/// <see cref="PriceCurveSettingsProvider"/> does for price curves.
/// </summary>
public sealed class FxCurveSettingsProvider : IFxCurveSettingsProvider, IDisposable
{
    private readonly BehaviorSubject<List<FxCurveSetting>> _settings = new(null!);
    private readonly IDisposable _subscription;

    public FxCurveSettingsProvider(ICurveControlService curveControlService)
    {
        _subscription = curveControlService.FxCurveSettings
            .Where(settings => settings != null)
            .Scan(new Dictionary<int, FxCurveSetting>(), Fold)
            .Subscribe(settings => _settings.OnNext(settings.Values.ToList()));
    }

    public IObservable<List<FxCurveSetting>> FxCurveSettings => _settings;

    private static Dictionary<int, FxCurveSetting> Fold(Dictionary<int, FxCurveSetting> current, List<FxCurveSetting> update)
    {
        // Copied rather than changed in place, so each Scan state stays as it was emitted.
        var next = new Dictionary<int, FxCurveSetting>(current);
        foreach (var setting in update)
        {
            // Example: current {5: A} and update [5 Deleted, 7: B] give {7: B}; deleting an absent
            // id changes nothing.
            if (setting.Status == EntityStatus.Deleted)
                next.Remove(setting.FxCurveDefinitionId);
            else
                next[setting.FxCurveDefinitionId] = setting;
        }
        return next;
    }

    public void Dispose()
    {
        // Upstream is stopped first so no push reaches the subject after it is disposed.
        _subscription.Dispose();
        _settings.Dispose();
    }
}
