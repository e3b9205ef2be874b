/*
 * Holds the footer popup notification for data binding: a flag that shows it and two lines of
 * text.
 */
using System.Runtime.CompilerServices;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Layout.ViewModels
{
  public class FooterViewModel : BindableBase
  {
    private bool _showPopupNotification;
    private string _popupMessageLine1;
    private string _popupMessageLine2;

    public bool ShowPopupNotification
    {
      get { return _showPopupNotification; }
      set
      {
        // Each setter stores the field and then raises PropertyChanged with no equality check, so
        // assigning an unchanged value still notifies bound views.
        _showPopupNotification = value;
        RaisePropertyChanged();
      }
    }

    public string PopupMessageLine1
    {
      get { return _popupMessageLine1; }
      set
      {
        _popupMessageLine1 = value;
        RaisePropertyChanged();
      }
    }

    public string PopupMessageLine2
    {
      get { return _popupMessageLine2; }
      set
      {
        _popupMessageLine2 = value;
        RaisePropertyChanged();
      }
    }
  }
}
