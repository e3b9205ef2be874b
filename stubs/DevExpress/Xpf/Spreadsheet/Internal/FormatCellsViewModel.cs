// Stand-in for the DevExpress WPF spreadsheet: the Format Cells dialog's view model: the number format being edited.
namespace DevExpress.Xpf.Spreadsheet.Internal;

public class FormatCellsViewModel(FormatCellsModel model)
{
    public FormatCellsModel Model { get; } = model;

    public string? NumberFormat
    {
        get => Model.Properties.MergedCellFormat.NumberFormat;
        set => Model.Properties.MergedCellFormat.NumberFormat = value;
    }

    /// <summary>No format (null) means "leave as is"; any text given must not be empty or blank.</summary>
    public bool CheckNumberFormatIsValid() => NumberFormat == null || NumberFormat.Trim().Length > 0;
}
