// Stand-in for the DevExpress spreadsheet command layer: base of the Format Cells commands; the callback applies the edited format to the selection.
using DevExpress.XtraSpreadsheet.Forms;
using DevExpress.XtraSpreadsheet.Localization;

namespace DevExpress.XtraSpreadsheet.Commands;

public abstract class FormatCellsCommandBase : SpreadsheetCommand
{
    protected FormatCellsCommandBase(ISpreadsheetControl control) : base(control)
    {
    }

    public abstract XtraSpreadsheetStringId MenuCaptionStringId { get; }

    public abstract XtraSpreadsheetStringId DescriptionStringId { get; }

    public virtual FormatCellsFormInitialTabPage InitialTabPage => FormatCellsFormInitialTabPage.Number;

    protected void ShowFormatCellsFormCallback(FormatCellsFormProperties properties)
    {
        properties.MergedCellFormat.ApplyTo(ActiveWorksheet.Selection);
    }
}
