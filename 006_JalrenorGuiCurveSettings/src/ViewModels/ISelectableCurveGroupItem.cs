using System.ComponentModel;

namespace Jalrenor.Gui.CurveSettings.ViewModels;

/// <summary>
/// A curve group filter item; the id is the curve group id.
/// </summary>
public interface ISelectableCurveGroupItem : INotifyPropertyChanged
{
    bool IsSelected { get; set; }
    string DisplayText { get; }
    int Id { get; }
}
