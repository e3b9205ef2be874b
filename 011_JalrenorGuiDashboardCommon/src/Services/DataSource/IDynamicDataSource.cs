/*
 * Wraps a DynamicData list of IDataSourceItem values. InitializeDataSource returns a read-only
 * bound collection, Connect streams change sets with an optional predicate that defaults to null,
 * and the other members read, refresh, add, insert, remove or clear items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.Common.Services.DataSource {
    public interface IDynamicDataSource<T> : IDisposable where T : IDataSourceItem {
        ReadOnlyObservableCollection<T> InitializeDataSource(IList<T> items);
        IObservable<IChangeSet<T>> Connect(Func<T, bool> predicate = null);
        void RefreshItems(IList<T> items);
        IEnumerable<T> Items();
        void AddItems(List<T> items);
        void InsertItems(List<T> items, int index);
        void RemoveItemsFromStart(int count);
        void RemoveItemsFromIndex(int index);
        void Clear();
    }
}
