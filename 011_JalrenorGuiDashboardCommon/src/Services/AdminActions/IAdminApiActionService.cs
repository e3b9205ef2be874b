/*
 * Applies updates to one value or a list on a caller-supplied scheduler. Each call reports
 * completion as AdminApiActionCompleted notifications.
 */
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions {
    public interface IAdminApiActionService<T> where T : class {
        IObservable<AdminApiActionCompleted> Update(IList<T> values, IScheduler scheduler);
        IObservable<AdminApiActionCompleted> Update(T value, IScheduler scheduler);
    }
}
