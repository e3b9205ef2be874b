/*
 * Holds up to two lines of popup text; the second line defaults to null when only one is given.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public class PopupNotificationArgs
{
    public PopupNotificationArgs(string messageLine1, string messageLine2 = null)
    {
        MessageLine1 = messageLine1;
        MessageLine2 = messageLine2;
    }

    public string MessageLine1 { get; set; }

    public string MessageLine2 { get; set; }
}
