/*
 * Subscribes to updates of one editable item and unsubscribes. The contravariant T lets an
 * observer of a base item type serve derived types.
 */
using System;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor; 

public interface IEditableItemChangedObserver<in T> : IDisposable where T : IEditableItem {
    void SubscribeUpdates(T item);
    void UnSubscribe();
}
