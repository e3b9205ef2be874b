// Stand-in for the DevExpress WPF spreadsheet: items added to one of the control's menus.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace DevExpress.Xpf.Spreadsheet.Menu;

[ContentProperty(nameof(Customizations))]
public class SpreadsheetMenuCustomization
{
    public SpreadsheetMenuType MenuType { get; set; }

    public Collection<object> Customizations { get; } = new();
}
