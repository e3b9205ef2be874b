using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Starts the price and FX curve settings providers at start-up, so they fold every settings
/// push from the first one on, and logs when each first holds settings.
/// </summary>
public sealed class CurveSettingsService : ICurveSettingsService, IDisposable
{
    private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;
    private readonly IFxCurveSettingsProvider _fxCurveSettingsProvider;
    private readonly ILogger _log;
    private readonly CompositeDisposable _disposables = new();

    public CurveSettingsService(IPriceCurveSettingsProvider priceCurveSettingsProvider,
                                IFxCurveSettingsProvider fxCurveSettingsProvider,
                                ILoggerFactory loggerFactory)
    {
        _priceCurveSettingsProvider = priceCurveSettingsProvider;
        _fxCurveSettingsProvider = fxCurveSettingsProvider;
        _log = loggerFactory.Create(GetType());
    }

    public void Initialize()
    {
        _disposables.Add(_priceCurveSettingsProvider.PriceCurveSettings
            .Where(settings => settings != null)
            .Take(1)
            .Subscribe(settings => _log.Info($"Price curve settings loaded [{settings.Count}]")));

        _disposables.Add(_fxCurveSettingsProvider.FxCurveSettings
            .Where(settings => settings != null)
            .Take(1)
            .Subscribe(settings => _log.Info($"FX curve settings loaded [{settings.Count}]")));
    }

    public void Dispose() => _disposables.Dispose();
}
