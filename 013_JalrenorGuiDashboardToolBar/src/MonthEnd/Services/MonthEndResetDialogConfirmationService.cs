/*
 * Relays three signals for a month-end reset dialog between components: show, confirm and cancel.
 * Publishers call the matching Set method, and listeners subscribe to the observable of the same
 * name. Each signal carries Unit, so only the fact that it happened matters. The subjects exist
 * from construction until Dispose releases and clears them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services
{
    internal sealed class MonthEndResetDialogConfirmationService : IMonthEndResetDialogConfirmationService, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Plain subjects are hot with no replay, so a subscriber sees only signals raised after it
        /// subscribes.
        /// </summary>
        private Subject<Unit> _showDialog = new();
        private Subject<Unit> _confirmReset = new ();
        private Subject<Unit> _cancelReset = new();

        private bool _disposed;
        #endregion

        #region Destructors

        [ExcludeFromCodeCoverage]
        ~MonthEndResetDialogConfirmationService()
        {
            Dispose(false);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// AsObservable hides the subject, so subscribers can listen but cannot push signals
        /// themselves.
        /// </summary>
        public IObservable<Unit> ShowDialog => _showDialog.AsObservable();
        public IObservable<Unit> ConfirmReset => _confirmReset.AsObservable();
        public IObservable<Unit> CancelReset => _cancelReset.AsObservable();

        /// <summary>
        /// The null-conditional turns a call made after Dispose into a no-op instead of touching a
        /// released subject.
        /// </summary>
        public void SetShowDialog() => _showDialog?.OnNext(Unit.Default);

        public void SetConfirmReset() => _confirmReset?.OnNext(Unit.Default);
        public void SetCancelReset() => _cancelReset?.OnNext(Unit.Default);
        #endregion

        #region Public Dispose Methods
        public void Dispose()
        {
            // Suppressing finalization first stops the finalizer from making a second pass over an
            // instance that was disposed explicitly.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Only an explicit Dispose releases the subjects; the finalizer path just sets the
            // flag.
            if (disposing)
            {
                _showDialog?.Dispose();
                _showDialog = null;
                _confirmReset?.Dispose();
                _confirmReset = null;
                _cancelReset?.Dispose();
                _cancelReset = null;
            }

            _disposed = true;
        }
        #endregion
    }
}
