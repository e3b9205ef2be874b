/*
 * Keeps a DynamicData source list of items and exposes it two ways: a read-only observable
 * collection bound once by InitializeDataSource, and filtered change streams from Connect. Every
 * add, insert, remove and refresh edits the one list, so both views follow it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.Common.Services.DataSource;

public class DynamicDataSource<T> : IDynamicDataSource<T> where T : IDataSourceItem
{
    private readonly SerialDisposable _collectionDisposable = new();
    
    private readonly SourceList<T> _sourceList = new();

    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~DynamicDataSource()
    {
        Dispose(false);
    }

    public ReadOnlyObservableCollection<T> InitializeDataSource(IList<T> items)
    {
        _sourceList.AddRange(items);

        // The bound collection applies change sets of up to 25 changes one by one and resets on
        // larger ones, and DisposeMany disposes removed items that are IDisposable. Assigning the
        // SerialDisposable ends any earlier binding.
        _collectionDisposable.Disposable = _sourceList.Connect()
            .RefCount().Bind(out var boundCollection, 25).DisposeMany().Subscribe();

        return boundCollection;
    }

    public IObservable<IChangeSet<T>> Connect(Func<T, bool>? predicate = null)
    {
        return _sourceList.Connect(predicate).RefCount();
    }

    public IEnumerable<T> Items()
    {
        return _sourceList.Items;
    }

    public void AddItems(List<T> items)
    {
        _sourceList.AddRange(items);
    }

    public void InsertItems(List<T> items, int index)
    {
        _sourceList.InsertRange(items, index);
    }

    public void RemoveItemsFromStart(int count)
    {
        // With 5 items, count 3 removes indices 0 to 2, while count 6 removes nothing.
        if (count > _sourceList.Count)
        {
            return;
        }
        
        _sourceList.RemoveRange(0, count);
    }

    public void RemoveItemsFromIndex(int index)
    {
        if (index >= _sourceList.Count)
        {
            return;
        }

        // Removes to the end: with 5 items, index 2 gives count 3.
        var count = _sourceList.Count - index;
        
        _sourceList.RemoveRange(index, count);
    }

    public void RefreshItems(IList<T> items)
    {
        _sourceList.Clear();
        _sourceList.AddRange(items);
    }

    public void Clear()
    {
        _sourceList.Clear();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _collectionDisposable.Dispose();
            _sourceList.Dispose();
        }

        _disposed = true;
    }
}
