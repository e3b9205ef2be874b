// Stand-in for Outlook's enums used by the mail service.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }

    public enum OlImportance
    {
        olImportanceNormal = 1,
        olImportanceHigh = 2
    }
}
