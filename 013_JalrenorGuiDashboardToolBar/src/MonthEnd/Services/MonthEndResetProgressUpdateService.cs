/*
 * Broadcasts three progress signals, in progress, completed and failed, from whatever runs an
 * operation to the parts that react to it. A producer calls a Set method, and each subscriber to
 * the matching observable receives a Unit. Signals are not stored, so a late subscriber misses
 * earlier ones. Dispose releases the subjects and nulls them out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services
{
    internal sealed class MonthEndResetProgressUpdateService : IMonthEndResetProgressUpdateService, IDisposable
    {
        #region Private Members

        private Subject<Unit> _inProgress = new();
        private Subject<Unit> _completed = new();
        private Subject<Unit> _failed = new();

        private bool _disposed;

        #endregion

        #region Destructors

        [ExcludeFromCodeCoverage]
        ~MonthEndResetProgressUpdateService()
        {
            Dispose(false);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// After Dispose the fields are null, and the null-conditional makes these calls silently
        /// do nothing.
        /// </summary>
        public void SetInProgress() => _inProgress?.OnNext(Unit.Default);
        public void SetCompleted() => _completed?.OnNext(Unit.Default);

        public void SetFailed() => _failed?.OnNext(Unit.Default);

        /// <summary>
        /// Exposed through AsObservable so consumers cannot call OnNext on the underlying subject.
        /// </summary>
        public IObservable<Unit> InProgress => _inProgress.AsObservable();
        public IObservable<Unit> Completed => _completed.AsObservable();
        public IObservable<Unit> Failed => _failed.AsObservable();
        #endregion

        #region Public Dispose Methods
        public void Dispose()
        {
            // Called before Dispose(true) so the runtime will not later run the finalizer for an
            // already disposed instance.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Guards repeat calls, so disposing more than once has no further effect.
            if (_disposed) return;

            // The finalizer passes false and skips this block, leaving the subjects to the garbage
            // collector.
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
