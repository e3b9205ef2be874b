/*
 * Declares a dialog that holds a settable, currently selected editable item.
 */
namespace Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor
{
    public interface IEditableItemCollectionDialog
    {
        IEditableItem SelectedItem { get; set; }
    }
}
