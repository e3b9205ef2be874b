/*
 * Finds items the user is editing that incoming models also touch, and tells the user those edits
 * were overwritten.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public class EditableItemsConflictService<TItem, TModel> : IEditableItemsConflictService<TItem, TModel>
    where TItem : IEditableItem where TModel : IIdentifiable
{
    private readonly IErrorMessageDialogService _messageDialogService;

    public EditableItemsConflictService(IErrorMessageDialogService messageDialogService)
    {
        _messageDialogService = messageDialogService;
    }

    public IList<TItem> GetConflicts(IList<TItem> items, IEnumerable<TModel> models)
    {
        var ids = models.Select(u => u.Id).ToList();

        // An item conflicts only when IsInEdit is set and its Id appears among the model Ids.
        return items.Where(r => r.IsInEdit && ids.Contains(r.Id)).ToList();
    }

    public void ShowConflictsDialog(IEnumerable<string> conflicts)
    {
        var lines = new List<string>()
        {
            "The following updates have overwritten your changes due to conflicts :",
            ""
        };

        // Each conflict string becomes one line under the header and a blank line.
        lines.AddRange(conflicts);

        // The error dialog is shown without its send-feedback option.
        var dialogArgs = new ErrorMessageDialogArgs("Update Conflict", lines, showSendFeedback: false);

        _messageDialogService.ShowDialog(dialogArgs);
    }
}
