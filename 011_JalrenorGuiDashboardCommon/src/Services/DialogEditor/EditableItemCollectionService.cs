/*
 * Tracks an editor's list of editable items and publishes, through three subjects, whether update
 * and undo may run and which distinct error texts are showing. RefreshItems must run first: it
 * stores a copy of the list, wires each item's IsDirty, IsDeleted, IsValid and ErrorText changes
 * to recalculation, and hands the list to the duplicate service. AddNewItem then appends items to
 * both the caller's list and the copy, and a new item marked deleted is disposed and removed
 * again. Each change recomputes command state and validation from the whole copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public class EditableItemCollectionService<T> : IEditableItemCollectionService<T> where T : class, IEditableItem
{
    private readonly IDuplicateItemsService<T> _duplicateItemsService;

    private readonly Subject<bool> _canExecuteUpdate = new();

    private readonly Subject<bool> _canExecuteUndo = new();

    private readonly Subject<IList<string>> _validationErrors = new();

    private IList<T>? _items;

    private CompositeDisposable? _disposables;

    private bool _disposed;

    protected EditableItemCollectionService(IDuplicateItemsService<T> duplicateItemsService)
    {
        _duplicateItemsService = duplicateItemsService;
    }

    public void RefreshItems(IList<T> items)
    {
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        // Kept as a copy, and AddNewItem and RemoveNewItem update it alongside the caller's list.
        _items = items.ToList();
        foreach (var item in _items)
        {
            item.ObservePropertiesChanged(vm => vm.IsDirty, vm => vm.IsDeleted)
                .Subscribe(vm => { vm.IsInEdit = vm.IsDeleted || vm.IsDirty; }).AddTo(_disposables);

            item.ObservePropertiesChanged(vm => vm.IsValid, vm => vm.IsDirty, vm => vm.IsDeleted)
                .Subscribe(_ => { RecalculateCommandsCanExecute(); }).AddTo(_disposables);

            item.ObservePropertyChanged(vm => vm.IsValid)
                .Subscribe(_ => { UpdateValidation(); }).AddTo(_disposables);

            item.ObservePropertyChanged(vm => vm.ErrorText)
                .Subscribe(_ => { UpdateValidation(); }).AddTo(_disposables);
        }

        RecalculateCommandsCanExecute();
        UpdateValidation();

        _duplicateItemsService.RefreshItems(_items);
    }

    public void AddNewItem(T item, IList<T> items, IEditableItemCollectionDialog dialog)
    {
        AddNewItem(item, items);

        dialog.SelectedItem = item;
    }

    public void AddNewItem(T item, IList<T> items)
    {
        items.Add(item);
        // Throws NullReferenceException if RefreshItems has not run, since _items is only set
        // there.
        _items!.Add(item);

        // if new record is marked for deletion then remove it from the collection
        item.ObservePropertyChanged(vm => vm.IsDeleted)
            .Where(vm => vm.NewRecord)
            .Subscribe(vm => { RemoveNewItem(vm, items); }).AddTo(_disposables);

        item.ObservePropertyChanged(vm => vm.IsValid)
            .Subscribe(_ => { RecalculateCommandsCanExecute(); }).AddTo(_disposables);

        item.ObservePropertyChanged(vm => vm.IsValid)
            .Subscribe(_ => { UpdateValidation(); }).AddTo(_disposables);

        item.ObservePropertyChanged(vm => vm.ErrorText)
            .Subscribe(_ => { UpdateValidation(); }).AddTo(_disposables);

        UpdateValidation();
        RecalculateCommandsCanExecute();

        // Passes the caller's list rather than the copy, so the duplicate check watches that list
        // from now on.
        _duplicateItemsService.RefreshItems(items);
    }
    
    public IObservable<bool> CanExecuteUpdateCommand => _canExecuteUpdate.AsObservable();

    public IObservable<bool> CanExecuteUndoCommand => _canExecuteUndo.AsObservable();

    public IObservable<IList<string>> ValidationErrors => _validationErrors.AsObservable();

    private void RemoveNewItem(T item, ICollection<T> items)
    {
        // The item is disposed before removal, so callers must not reuse it afterwards.
        item.Dispose();
        items.Remove(item);
        _items!.Remove(item);

        RecalculateCommandsCanExecute();
        UpdateValidation();

        _duplicateItemsService.RefreshItems(_items);
    }

    private void RecalculateCommandsCanExecute()
    {
        var hasValidationErrors = _items!.Any(vm => !vm.IsValid && !vm.IsDeleted);
        // Dirty or new items that are invalid still allow undo, even when nothing can be saved.
        var hasValidationErrorChildGroup = _items!.Any(vm => (vm.IsDirty || vm.NewRecord) && !vm.IsValid);

        // update command
        var hasDirtyChildGroup = _items!.Any(vm => vm.IsDeleted || (vm.IsDirty && vm.IsValid) || (vm.NewRecord && vm.IsValid));

        // Example: one dirty valid item and one new invalid item make hasDirtyChildGroup and
        // hasValidationErrors both true, so update is off while undo is on. A deleted item enables
        // update even when invalid, since hasValidationErrors skips it.
        var canUpdate = hasDirtyChildGroup && !hasValidationErrors;
        var canUndoChanges = hasDirtyChildGroup || hasValidationErrorChildGroup;

        _canExecuteUpdate.OnNext(canUpdate);
        _canExecuteUndo.OnNext(canUndoChanges);
    }

    private void UpdateValidation()
    {
        var validationErrors = _items!.Where(vm => !vm.IsValid && !vm.IsDeleted).ToList();
        // Items with identical error text report it once.
        var errorsList = validationErrors.Count > 0
            ? validationErrors.Select(r => r.ErrorText).Distinct().ToList()
            : new List<string>();

        _validationErrors.OnNext(errorsList);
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
            _canExecuteUndo.Dispose();
            _canExecuteUpdate.Dispose();
            _validationErrors.Dispose();

            _disposables?.Dispose();

            _duplicateItemsService.Dispose();
        }

        _disposed = true;
    }
}
