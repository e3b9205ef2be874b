/*
 * Disposable service that attaches to one editable item. The contravariant T accepts derived item
 * types.
 */
using System;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor; 

public interface IEditableItemSubscribeUpdatesService<in T> : IDisposable where T : IEditableItem {
    void Attach(T item);
}
