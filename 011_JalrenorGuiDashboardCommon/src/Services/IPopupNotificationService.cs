/*
 * Sends a notification with one or two lines, where line two defaults to null, and streams the
 * notification arguments.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface IPopupNotificationService : IDisposable {
    void SendPopupNotification(string messageLine1, string messageLine2 = null);

    IObservable<PopupNotificationArgs> OnPopupNotification { get; }
}
