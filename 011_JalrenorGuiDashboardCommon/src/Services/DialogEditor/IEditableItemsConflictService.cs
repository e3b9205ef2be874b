/*
 * GetConflicts compares editable items with identifiable models and returns a list of items.
 * ShowConflictsDialog presents conflict descriptions given as strings.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor; 

public interface IEditableItemsConflictService<TItem, in TModel>
    where TItem : IEditableItem where TModel : IIdentifiable {
    IList<TItem> GetConflicts(IList<TItem> items, IEnumerable<TModel> models);

    void ShowConflictsDialog(IEnumerable<string> conflicts);
}
