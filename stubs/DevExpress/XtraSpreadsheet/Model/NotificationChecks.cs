// Stand-in for the DevExpress spreadsheet command layer: which checks a modification check makes.
namespace DevExpress.XtraSpreadsheet.Model;

public enum NotificationChecks
{
    All
}
