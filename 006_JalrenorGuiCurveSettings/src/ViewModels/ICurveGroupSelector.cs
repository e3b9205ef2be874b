/*
 * Change-notifying contract for a select-all flag over curve groups, where null gives the flag a
 * third state.
 */
using System.ComponentModel;
namespace Jalrenor.Gui.CurveSettings.ViewModels;

public interface ICurveGroupSelector : INotifyPropertyChanged
{
    bool? AllCurveGroupsSelected { get; set; }
}
