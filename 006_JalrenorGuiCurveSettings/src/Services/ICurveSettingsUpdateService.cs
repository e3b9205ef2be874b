/*
 * Sends the given publisher rows for update and reports completed admin actions as an observable
 * on the given scheduler.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

using System.Reactive.Concurrency;

namespace Jalrenor.Gui.CurveSettings.Services;

public interface ICurveSettingsUpdateService
{
    IObservable<AdminApiActionCompleted> Update(IList<CurvePublisherViewModel> curvePublishers, IScheduler scheduler);
}
