/*
 * Bindable state for the user admin toolbar: whether it is shown, and the add and update user
 * commands. Each setter raises a change notification on every assignment, even of the same value,
 * so the view picks up commands assigned after binding.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

public class UserAdminToolBarViewModel : BindableBase
{
    private bool _showToolBar;
    public bool ShowToolBar
    {
        get => _showToolBar;
        set
        {
            _showToolBar = value;
            RaisePropertyChanged();
        }
    }

    private DelegateCommand _addUserCommand;
    public DelegateCommand AddUserCommand
    {
        get => _addUserCommand;
        set
        {
            _addUserCommand = value;
            RaisePropertyChanged();
        }
    }

    private DelegateCommand _updateUserCommand;
    public DelegateCommand UpdateUserCommand
    {
        get => _updateUserCommand;
        set
        {
            _updateUserCommand = value;
            RaisePropertyChanged();
        }
    }
}
