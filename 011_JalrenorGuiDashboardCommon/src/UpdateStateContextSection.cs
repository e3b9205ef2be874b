/*
 * Calls a callback with true when constructed and with false on the first explicit Dispose, so a
 * using block marks a span in which some state is on; repeated disposal and finalization do not
 * call it again.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.Common
{
    public class UpdateStateContextSection : IDisposable
    {
        private readonly Action<bool> _action;
        private bool _disposed;

        public UpdateStateContextSection(Action<bool> action)
        {
            _action = action;

            action(true);
        }

        [ExcludeFromCodeCoverage]
        ~UpdateStateContextSection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _action(false);
            }

            _disposed = true;
        }
    }
}
