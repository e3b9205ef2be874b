// Stand-in for the DevExpress WPF spreadsheet: data of the PopupMenuShowing event: the customizations of the menu about to open.
namespace DevExpress.Xpf.Spreadsheet.Menu;

public class PopupMenuShowingEventArgs(IList<object> customizations) : EventArgs
{
    public IList<object> Customizations { get; } = customizations;
}
