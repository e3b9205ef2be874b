namespace Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor
{
    // A common editable entity
    public interface IEditableEntity
    {
        /// <summary>
        /// Read-only identity, and NewRecord below is the only settable member.
        /// </summary>
        int Id { get; }

        bool NewRecord { get; set; }
    }
}
