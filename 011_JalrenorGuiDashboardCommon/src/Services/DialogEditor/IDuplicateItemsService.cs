/*
 * Disposable service that is given the current list of editable items through RefreshItems.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor; 

public interface IDuplicateItemsService<T> : IDisposable where T : IEditableItem {
    void RefreshItems(IList<T> items);
}
