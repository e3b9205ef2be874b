/*
 * Holds the help panel's bindable state: whether help is shown, the URI it displays and a close
 * command assigned from outside. Each setter raises change notification for its own property.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;

namespace Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;

public class ScratchPadHelpViewModel : BindableBase
{
    private bool _showHelp;
    private Uri _displayUri;

    public DelegateCommand CloseHelpCommand { get; set; }

    public bool ShowHelp
    {
        get => _showHelp;
        set
        {
            _showHelp = value;
            RaisePropertyChanged();
        }
    }

    public Uri DisplayUri
    {
        get => _displayUri;
        set
        {
            _displayUri = value;
            RaisePropertyChanged();
        }
    }
}
