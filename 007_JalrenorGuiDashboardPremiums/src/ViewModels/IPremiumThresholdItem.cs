/*
 * Defines the shared contract for volume and validity premium rows, which are editable, observable
 * and disposable.
 */
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.Premiums.ViewModels;

public interface IPremiumThresholdItem : 
    IEditableItem,
    INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Nullable, so a row's threshold can be left empty.
    /// </summary>
    int? Threshold { get; set; }
    double BidMargin { get; set; }
    double AskMargin { get; set; }
    bool CanDelete { get; set; }
    int MarginPrecision { get; set; }
}
