using System;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor
{
    // each editable item in the grid represents an item in the source
    public interface IEditableItem : IEditableEntity, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// switch on/Off subscription updates
        /// </summary>
        bool SubscribeUpdates { get; set; }

        bool IsInEdit { get; set; }

        /// <summary>
        /// These row flags are independent setters, and nothing here stops a row being both deleted
        /// and dirty.
        /// </summary>
        bool IsDirty { get; set; }

        bool IsDeleted { get; set; }

        bool IsDuplicate { get; set; }

        bool IsValid { get; set; }

        string ErrorText { get; set; }
    }
}
