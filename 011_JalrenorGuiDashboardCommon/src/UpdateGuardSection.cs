/*
 * Brackets a using block between two opposite flag values: the constructor passes the callback the
 * inverse of the final state, and the first explicit Dispose passes the final state itself, once.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.Common
{
    public sealed class UpdateGuardSection : IDisposable
    {
        private readonly Action<bool> _action;
        private readonly bool _finalState;
        private bool _disposed;

        public UpdateGuardSection(Action<bool> action, bool finalState)
        {
            _action = action;
            _finalState = finalState;

            // With finalState true, the callback gets false here and true on Dispose; the
            // finalizer path never calls it.
            _action(!finalState);
        }

        [ExcludeFromCodeCoverage]
        ~UpdateGuardSection()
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
                _action(_finalState);
            }

            _disposed = true;
        }
    }
}
