/*
 * Carries the roll prices dialog's three interactions between components: a request to show it, a
 * confirmation and a cancellation. Each one is a Subject of Unit. Code that raises an event calls
 * the matching Set method, and listeners subscribe to the read-only observable with the same name.
 * The signals are hot and unbuffered. Dispose frees the subjects and sets the fields to null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services
{
    internal sealed class RollPricesDialogConfirmationService :IRollPricesDialogConfirmationService, IDisposable
    {
        #region Private Members

        /// <summary>
        /// No replay: a subscriber added after a signal fires does not receive that signal.
        /// </summary>
        private Subject<Unit> _showDialog = new();
        private Subject<Unit> _confirmRollPrices = new ();
        private Subject<Unit> _cancelRollPrices = new();

        private bool _disposed;
        #endregion

        #region Destructors

        [ExcludeFromCodeCoverage]
        ~RollPricesDialogConfirmationService()
        {
            Dispose(false);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// AsObservable wraps each subject so listeners cannot emit signals through the exposed
        /// reference.
        /// </summary>
        public IObservable<Unit> ShowDialog => _showDialog.AsObservable();
        public IObservable<Unit> ConfirmRollPrices => _confirmRollPrices.AsObservable();
        public IObservable<Unit> CancelRollPrices => _cancelRollPrices.AsObservable();

        /// <summary>
        /// The null-conditional skips emitting once Dispose has cleared the field, so a late call
        /// does nothing.
        /// </summary>
        public void SetShowDialog() => _showDialog?.OnNext(Unit.Default);

        public void SetConfirmRollPrices() => _confirmRollPrices?.OnNext(Unit.Default);
        public void SetCancelRollPrices() => _cancelRollPrices?.OnNext(Unit.Default);
        #endregion

        #region Public Dispose Methods
        public void Dispose()
        {
            // Suppressing finalization before disposing means the finalizer never makes a
            // redundant Dispose(false) pass.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Subjects are released only on the explicit Dispose path; the finalizer path only
            // records that disposal happened.
            if (disposing)
            {
                _showDialog?.Dispose();
                _showDialog = null;
                _confirmRollPrices?.Dispose();
                _confirmRollPrices = null;
                _cancelRollPrices?.Dispose();
                _cancelRollPrices = null;
            }

            _disposed = true;
        }
        #endregion
    }
}
