/*
 * Flags items that share a grouping key as duplicates and keeps the flags current while items
 * change. RefreshItems drops the previous subscriptions and watches each item's selected property
 * and its IsDeleted flag. After any such change it reruns the full check on the captured list.
 * Only undeleted items that meet the condition take part in grouping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public class DuplicateItemsService<T, TM> : IDuplicateItemsService<T>
    where T : class, IEditableItem
{
    private readonly Expression<Func<T, TM>> _propertySelector;
    private readonly Func<T, TM> _grouping;
    private readonly Func<T, bool> _condition;
    private CompositeDisposable? _disposables;

    private bool _disposed;

    protected DuplicateItemsService(Expression<Func<T, TM>> propertySelector, Func<T, TM> grouping, Func<T, bool> condition)
    {
        _propertySelector = propertySelector;
        _grouping = grouping;
        _condition = condition;
    }

    public void RefreshItems(IList<T> items)
    {
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        foreach (var item in items)
        {
            item.ObservePropertyChanged(_propertySelector)
                .Subscribe(_ => { CheckDuplicates(items); }).AddTo(_disposables);

            item.ObservePropertyChanged(vm => vm.IsDeleted)
                .Subscribe((vm => { vm.IsDuplicate = false; CheckDuplicates(items); })).AddTo(_disposables);
        }

        CheckDuplicates(items);
    }

    private void CheckDuplicates(IEnumerable<T> items)
    {
        // Example: undeleted A and B with key x and C with key y give a group x of two, marked
        // duplicate, and a group y of one, marked not duplicate.
        var groupItems = items.Where(r => !r.IsDeleted).Where(_condition).GroupBy(_grouping).ToList();
        // mark items failing the condition as not duplicate
        items.Where(r => !r.IsDeleted && !_condition(r)).ToList().ForEach(r => r.IsDuplicate = false);
        // mark single valid items as not duplicate
        groupItems.Where(g => g.Count() == 1).SelectMany(g => g).ToList().ForEach(r => r.IsDuplicate = false);
        // mark multiple valid items as duplicate
        groupItems.Where(g => g.Count() > 1).SelectMany(g => g).ToList().ForEach(r => r.IsDuplicate = true);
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
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
