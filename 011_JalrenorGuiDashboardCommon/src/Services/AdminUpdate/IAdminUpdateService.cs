/*
 * Update and Add come in single-value and list forms, and UpdateUserChatTenors works on a User.
 * Every method takes the scheduler to run on and returns Unit, so the observable signals
 * completion and carries no data.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate {
    public interface IAdminUpdateService<T> {
        IObservable<Unit> Update(T value, IScheduler scheduler);
        IObservable<Unit> Update(IList<T> values, IScheduler scheduler);
        IObservable<Unit> Add(T value, IScheduler scheduler);
        IObservable<Unit> Add(IList<T> values, IScheduler scheduler);
        IObservable<Unit> UpdateUserChatTenors(User value, IScheduler scheduler);
    }
}
