using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Layout.ViewModels
{
  /// <summary>
  /// State of the toolbar header. Every setter raises PropertyChanged, even for an unchanged value,
  /// so replacing JalrenorSystemStatus or WindowClosingCommand after binding updates the view.
  /// </summary>
  public class ToolBarHeaderViewModel : BindableBase
  {
    private string _environmentName;
    private string _version;
    private JalrenorSystemStatusViewModel _jalrenorSystemStatus;
    private DelegateCommand _windowClosingCommand;

    public string EnvironmentName
    {
      get { return _environmentName; }
      set
      {
        _environmentName = value;
        RaisePropertyChanged();
      }
    }

    public string Version
    {
      get { return _version; }
      set
      {
        _version = value;
        RaisePropertyChanged();
      }
    }

    public JalrenorSystemStatusViewModel JalrenorSystemStatus
    {
      get { return _jalrenorSystemStatus; }
      set
      {
        _jalrenorSystemStatus = value;
        RaisePropertyChanged();
      }
    }

    public DelegateCommand WindowClosingCommand
    {
      get { return _windowClosingCommand; }
      set
      {
        _windowClosingCommand = value;
        RaisePropertyChanged();
      }
    }
  }
}
