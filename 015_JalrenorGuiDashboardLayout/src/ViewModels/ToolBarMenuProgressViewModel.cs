using Prism.Mvvm;

/// <summary>
/// Used in the MainWindow for a progress display.
/// E.g. show in the title bar what progress is being shown in the main page.
/// </summary>
namespace Jalrenor.Gui.Dashboard.Layout.ViewModels
{
  /// <summary>
  /// IsBusy and ProgressText are independent: setting IsBusy to false leaves the last progress text
  /// in place.
  /// </summary>
  public class ToolBarMenuProgressViewModel : BindableBase
  {
    // A flag to indicate when the main page (in main view) has a long running task
    private bool _isBusy;

    // The progress text to display,
    private string _progressText;

    public bool IsBusy
    {
      get { return _isBusy; }
      set
      {
        _isBusy = value;
        RaisePropertyChanged();
      }
    }

    public string ProgressText
    {
      get { return _progressText; }
      set
      {
        _progressText = value;
        RaisePropertyChanged();
      }
    }
  }
}
