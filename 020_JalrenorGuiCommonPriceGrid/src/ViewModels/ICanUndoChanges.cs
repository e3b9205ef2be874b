using System.ComponentModel;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// A band whose unsaved edits can be undone.
/// </summary>
public interface ICanUndoChanges : INotifyPropertyChanged
{
    bool CanUndoChanges { get; set; }
}
