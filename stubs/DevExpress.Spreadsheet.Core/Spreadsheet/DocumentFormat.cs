// Stand-in for the DevExpress spreadsheet document model: the file formats a workbook saves to.
namespace DevExpress.Spreadsheet;

public enum DocumentFormat
{
    Xlsx
}
