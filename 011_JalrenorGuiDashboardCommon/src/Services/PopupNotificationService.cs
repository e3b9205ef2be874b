/*
 * Relays popup messages of one or two lines to subscribers of OnPopupNotification through a plain
 * subject. Only subscribers present at the time of a send receive it, and nothing is replayed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
    public sealed class PopupNotificationService : IPopupNotificationService
    {
        private Subject<PopupNotificationArgs> _popupNotification = new Subject<PopupNotificationArgs>();

        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~PopupNotificationService()
        {
            Dispose(false);
        }

        public void SendPopupNotification(string messageLine1, string messageLine2 = null)
        {
            // After disposal the subject is null, and the null-conditional call drops the message
            // instead of throwing.
            _popupNotification?.OnNext(new PopupNotificationArgs(messageLine1, messageLine2));
        }

        public IObservable<PopupNotificationArgs> OnPopupNotification
        {
            get { return _popupNotification; }
        }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                _popupNotification?.Dispose();
                _popupNotification = null;
            }

            _disposed = true;
        }
    }
}
