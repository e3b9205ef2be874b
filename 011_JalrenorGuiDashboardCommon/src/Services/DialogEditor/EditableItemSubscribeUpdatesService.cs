/*
 * Switches an editable item's change tracking and validation on and off as its SubscribeUpdates
 * flag changes. Attach adds two filtered subscriptions to that flag. Turning it on attaches the
 * validation service, sets IsDirty from NewRecord and starts the changed observer, and turning it
 * off stops both. The subscriptions from every attached item share one CompositeDisposable,
 * released on Dispose along with the changed observer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public abstract class EditableItemSubscribeUpdatesService<T> : IEditableItemSubscribeUpdatesService<T>
    where T : class, IEditableItem
{
    private readonly IEditableItemChangedObserver<T> _changedObserver;
    private readonly IEditableItemValidationService<T> _validationService;
    private readonly CompositeDisposable _disposables = new();

    private bool _disposed;

    protected EditableItemSubscribeUpdatesService(IEditableItemChangedObserver<T> changedObserver, IEditableItemValidationService<T> validationService)
    {
        _changedObserver = changedObserver;
        _validationService = validationService;
    }

    [ExcludeFromCodeCoverage]
    ~EditableItemSubscribeUpdatesService()
    {
        Dispose(false);
    }

    public void Attach(T item)
    {
        item.ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(SubscribeUpdates).AddTo(_disposables);

        item.ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => { UnSubscribeUpdates(); }).AddTo(_disposables);
    }

    private void SubscribeUpdates(T item)
    {
        _validationService.Attach(item);

        // A new record starts dirty and an existing one starts clean each time tracking is
        // switched on.
        item.IsDirty = item.NewRecord;

        _changedObserver.SubscribeUpdates(item);
    }

    private void UnSubscribeUpdates()
    {
        // Takes no item: it stops whatever item the observer and validation service were last
        // given.
        _changedObserver.UnSubscribe();
        _validationService.Unsubscribe();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposables.Dispose();
            _changedObserver.Dispose();
        }

        _disposed = true;
    }
}
