/*
 * Shows a Format Cells dialog for the spreadsheet in a CustomDXDialog. ForceExecute gets the form
 * properties by running a MergeCellFormatCommand and reading its non-public DocumentModel and
 * MergedCellFormat properties through reflection. It then builds the model, view model and control
 * and shows them modally. OK is accepted only when the number format and the editors validate. On
 * OK, the closing handler passes the edited properties to the inherited
 * ShowFormatCellsFormCallback, and the Protection tab is hidden once the dialog loads.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using DevExpress.Utils.Commands;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Spreadsheet.Forms;
using DevExpress.Xpf.Spreadsheet.Internal;
using DevExpress.Xpf.Spreadsheet.Localization;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Commands.Internal;
using DevExpress.XtraSpreadsheet.Localization;
using DevExpress.XtraSpreadsheet.Model;
using DevExpress.XtraSpreadsheet.Forms;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomFormatCellsCommand : FormatCellsCommandBase
{
    public CustomFormatCellsCommand(ISpreadsheetControl control) : base(control)
    {
    }

    public override XtraSpreadsheetStringId MenuCaptionStringId => XtraSpreadsheetStringId.MenuCmd_FormatCells;

    public override XtraSpreadsheetStringId DescriptionStringId => XtraSpreadsheetStringId.MenuCmd_FormatCellsDescription;

    /// <summary>
    /// Numeric value of the tab to open first. InitialTabPage casts it straight to the enum, so an
    /// out-of-range number is not rejected there.
    /// </summary>
    public int CommandId { get; set; }

    public override void ForceExecute(ICommandUIState state)
    {
        var changesApplier = new ShowFormatCellsFormCallback(ShowFormatCellsFormCallback);
        var formProperties = GetFormatCellsFormProperties();

        // Null when reflection cannot reach the document model or merged format; the dialog is
        // then not shown at all.
        if (formProperties is null)
        {
            return;
        }

        ShowFormatCellsForm(formProperties, InitialTabPage, changesApplier);
    }

    private void ShowFormatCellsForm(FormatCellsFormProperties properties, FormatCellsFormInitialTabPage initialTabPage, ShowFormatCellsFormCallback callback)
    {
        var documentModel = new FormatCellsModel(Control, properties, initialTabPage);
        var viewModel = new FormatCellsViewModel(documentModel);
        var formatCellsControl = new FormatCellsControl(viewModel);

        // SetupDxDialog turns a false result into a cancelled OK click, so OK does nothing until
        // both checks pass.
        bool OnOKClickDelegate() => viewModel.CheckNumberFormatIsValid() && formatCellsControl.ValidateEditors();
        var dialog = new CustomDXDialog(XpfSpreadsheetLocalizer.GetString(DevExpress.Xpf.Spreadsheet.SpreadsheetControlStringId.MenuCmd_FormatCells), DialogButtons.OkCancel);
        SetupDxDialog(dialog, formatCellsControl, result =>
        {
            // DialogResult is a nullable bool, and only an explicit true applies the changes;
            // Cancel or closing the window discards them.
            if (result == true)
            {
                callback(properties);
            }
        }, OnOKClickDelegate);

        // Must be attached before ShowDialog, which blocks until the dialog closes.
        dialog.Loaded += Dialog_Loaded;

        dialog.ShowDialog();
    }
    
    private static void Dialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Access tab control and hide protection tab
        var dialog = (CustomDXDialog)sender;
        // The lookup is by element name; if no element has that name, the dialog is shown
        // unchanged.
        var tabControl = (DXTabControl)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(dialog, "tabControl");
        if (tabControl == null)
        {
            return;
        }
        
        var protectionTab = (DXTabItem)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(tabControl, "tabProtection");
        if (protectionTab != null)
        {
            // Hidden keeps the tab's layout slot, unlike Collapsed.
            protectionTab.Visibility = Visibility.Hidden;
        }
    }

    /// <summary>
    /// Sizes the window to its content, fixes that size, centres it on its owner and wires the
    /// optional close and OK handlers; a null delegate leaves its event unhooked.
    /// </summary>
    private static void SetupDxDialog(CustomDXDialog dialog, System.Windows.Controls.UserControl? form, DialogClosedDelegate? onDialogClosed, Func<bool>? onOkClickDelegate = null)
    {
        dialog.SizeToContent = SizeToContent.WidthAndHeight;
        dialog.ResizeMode = ResizeMode.NoResize;
        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        dialog.Content = form;

        if (onDialogClosed != null)
        {
            dialog.Closed += (_, _) =>
            {
                onDialogClosed(dialog.DialogResult);
            };
        }

        if (onOkClickDelegate != null)
        {
            dialog.OkButtonClick += (_, e) =>
            {
                e.Cancel = !onOkClickDelegate();
            };
        }
    }

    private FormatCellsFormProperties? GetFormatCellsFormProperties()
    {
        // Can't access internal state of FormatCellsCommand from a base class, so we have to hack our way in
        var mergeCellFormatCommand = new MergeCellFormatCommand(Control);

        // Executed first so the reflected properties below are read from a command that has
        // already run.
        mergeCellFormatCommand.Execute();

        var subclassType = typeof(MergeCellFormatCommand);

        // Based on the constructor of FormatCellsCommand
        var documentModelProperty = subclassType.GetProperty("DocumentModel", BindingFlags.NonPublic | BindingFlags.Instance);
        // Null if the property is not found or holds another type, in which case no form
        // properties are produced.
        var documentModel = documentModelProperty?.GetValue(mergeCellFormatCommand) as DocumentModel;
        if (documentModel is null)
        {
            return null;
        }

        var mergedCellFormatProperty = subclassType.GetProperty("MergedCellFormat", BindingFlags.NonPublic | BindingFlags.Instance);
        if (mergedCellFormatProperty?.GetValue(mergeCellFormatCommand) is not MergedCellFormat mergedCellFormat)
        {
            return null;
        }

        // Sets the active cell from the active sheet's selection before the format is wrapped in
        // form properties.
        mergedCellFormat.ActiveCellPosition = documentModel.ActiveSheet.Selection.ActiveCell;

        var formProperties = new FormatCellsFormProperties(mergedCellFormat, documentModel);

        return formProperties;
    }

    public override FormatCellsFormInitialTabPage InitialTabPage => (FormatCellsFormInitialTabPage)CommandId;
}
