/*
 * Publishes the progress of a roll prices run as three Unit signals: in progress, completed and
 * failed. The code doing the work calls the Set methods, and the UI side subscribes to the
 * matching observables. Nothing is remembered between signals, so only current subscribers are
 * notified. Dispose releases the three subjects and clears the fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services
{
    internal sealed class RollPricesProgressUpdateService : IRollPricesProgressUpdateService, IDisposable
    {
        #region Private Members

        private Subject<Unit> _inProgress = new();
        private Subject<Unit> _completed = new();
        private Subject<Unit> _failed = new();

        private bool _disposed;
        #endregion

        #region Destructors

        [ExcludeFromCodeCoverage]
        ~RollPricesProgressUpdateService()
        {
            Dispose(false);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Once Dispose has nulled the field, the null-conditional makes these calls silently skip
        /// emitting.
        /// </summary>
        public void SetInProgress() => _inProgress?.OnNext(Unit.Default);
        public void SetCompleted() => _completed?.OnNext(Unit.Default);

        public void SetFailed() => _failed?.OnNext(Unit.Default);

        /// <summary>
        /// AsObservable exposes only the subscribe side of each subject to consumers.
        /// </summary>
        public IObservable<Unit> InProgress => _inProgress.AsObservable();
        public IObservable<Unit> Completed => _completed.AsObservable();
        public IObservable<Unit> Failed => _failed.AsObservable();
        #endregion

        #region Public Dispose Methods
        public void Dispose()
        {
            // Done first so the finalizer is not run again for an object that has already been
            // disposed.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Any second Dispose call returns here without touching the already-cleared fields.
            if (_disposed) return;

            // The finalizer reaches here with false and leaves the subjects alone, only setting
            // the flag below.
            if (disposing)
            {
                _inProgress?.Dispose();
                _inProgress = null;
                _completed?.Dispose();
                _completed = null;
                _failed?.Dispose();
                _failed = null;
            }

            _disposed = true;
        }
        #endregion
    }
}
