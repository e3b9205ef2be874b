using System.ComponentModel;

namespace Jalrenor.Gui.CurveSettings.ViewModels;

/// <summary>
/// A publisher filter item: ALL, MINE or one publisher. The id is the user id (null for ALL).
/// </summary>
public interface ISelectableUserItem : INotifyPropertyChanged
{
    bool IsSelected { get; set; }
    string DisplayText { get; }
    int? Id { get; }
}
