/*
 * Manages a list of editable items. It refreshes them and adds new items, with or without a
 * dialog. It also publishes observable streams that enable the update and undo commands, and lists
 * of validation error messages.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public interface IEditableItemCollectionService<T> : IDisposable where T : class, IEditableItem {
    void RefreshItems(IList<T> items);

    void AddNewItem(T item, IList<T> items, IEditableItemCollectionDialog dialog);
    
    void AddNewItem(T item, IList<T> items);
    
    IObservable<bool> CanExecuteUpdateCommand { get; }

    IObservable<bool> CanExecuteUndoCommand { get; }

    IObservable<IList<string>> ValidationErrors { get; }
}
