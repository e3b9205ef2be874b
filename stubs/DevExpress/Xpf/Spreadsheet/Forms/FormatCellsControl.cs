// Stand-in for the DevExpress WPF spreadsheet: the Format Cells form, a tab control named tabControl
// with one tab per FormatCellsFormInitialTabPage (the protection tab named tabProtection); the number
// tab edits the number format.
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Spreadsheet.Internal;
using DevExpress.XtraSpreadsheet.Forms;

namespace DevExpress.Xpf.Spreadsheet.Forms;

public class FormatCellsControl : UserControl
{
    private readonly TextBox _numberFormat = new();

    public FormatCellsControl(FormatCellsViewModel viewModel)
    {
        DataContext = viewModel;
        _numberFormat.SetBinding(TextBox.TextProperty, new Binding(nameof(FormatCellsViewModel.NumberFormat)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        var tabControl = new DXTabControl { Name = "tabControl" };
        foreach (FormatCellsFormInitialTabPage page in Enum.GetValues<FormatCellsFormInitialTabPage>())
            tabControl.Items.Add(new DXTabItem { Name = "tab" + page, Header = page.ToString() });
        ((DXTabItem)tabControl.Items[0]).Content = _numberFormat;
        tabControl.SelectedIndex = (int)viewModel.Model.InitialTabPage;
        Content = tabControl;
    }

    public bool ValidateEditors() => !Validation.GetHasError(_numberFormat);
}
