/*
 * Watches one band's IsTradeable. When the publisher changes it, sends a copy of the curve's
 * setting with the new value through the admin update service. Attach must come before
 * SubscribeUpdates, which reads the band. UnsubscribeUpdates stops sending, and SubscribeUpdates
 * can start it again. Errors are logged, and an error ends the chain, so nothing more is sent
 * until SubscribeUpdates runs again.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

internal sealed class ToggleIsTradeableService : IToggleIsTradeableService
{
    private readonly IPriceCurveSettingAdminUpdateService _updateService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;
    /// <summary>
    /// Holds the current update subscription. Assigning a new one disposes the old one, so calling
    /// SubscribeUpdates twice does not send each change twice.
    /// </summary>
    private readonly SerialDisposable _updates = new();
    private IToggleIsTradeable _band;

    public ToggleIsTradeableService(IPriceCurveSettingAdminUpdateService updateService, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _updateService = updateService;
        _schedulerProvider = schedulerProvider;
        _log = loggerFactory.Create(GetType().Name);
    }

    public void Attach(IToggleIsTradeable band)
    {
        _band = band;
    }

    /// <summary>
    /// Only the publisher's own switch is sent, and only when it differs from the setting.
    /// </summary>
    public void SubscribeUpdates()
    {
        // Comparing with the setting stops a value that already matches the setting from being
        // sent back. SelectMany runs each update on the task pool, so several updates can be in
        // flight at once.
        _updates.Disposable = _band.ObservePropertyChanged(b => b.IsTradeable)
            .Where(b => b.CanEditIsTradeable && b.CurrentUserIsPublisher)
            .Select(b => (Band: b, Setting: b.PriceCurveSetting()))
            .Where(x => x.Setting != null && x.Setting.IsTradeable != x.Band.IsTradeable)
            .Select(x => Toggle(x.Setting, x.Band.IsTradeable))
            .SelectMany(setting => _updateService.Update(setting, _schedulerProvider.TaskPool))
            .Subscribe(_ => { }, ex => _log.Error("Tradeable update failed", ex));
    }

    /// <summary>
    /// Builds a new setting instead of changing the one held. Every field and the Id are copied;
    /// only IsTradeable differs.
    /// </summary>
    private static PriceCurveSetting Toggle(PriceCurveSetting s, bool isTradeable) =>
        new(s.PriceCurveDefinitionId, s.PublisherId, s.IsPublishable, isTradeable, s.IsVisible, s.UseInactivityTimeout,
            s.IsExternallySourced, s.ExternallySourcedInactivityTimeoutMinutes, s.ParentCurveDefinitionId, s.Status) { Id = s.Id };

    public void UnsubscribeUpdates()
    {
        // Assigning null disposes the current subscription and leaves the serial disposable ready
        // for the next SubscribeUpdates.
        _updates.Disposable = null;
    }

    public void Dispose()
    {
        // After this, any subscription that SubscribeUpdates assigns is disposed at once.
        _updates.Dispose();
    }
}
