/*
 * A synchronous install check, plus an uninstall that returns an observable bool on a given
 * scheduler.
 */
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application {
    public interface IClickOnceUninstallService {
        bool CheckIfClickOnceInstalled();

        IObservable<bool> Uninstall(IScheduler scheduler);
    }
}
