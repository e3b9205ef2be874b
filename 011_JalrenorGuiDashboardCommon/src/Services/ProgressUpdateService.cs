/*
 * Relays progress reports from UpdateProgress callers to subscribers of Progress through a plain
 * subject, so reports are not replayed to late subscribers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
    public sealed class ProgressUpdateService : IProgressUpdateService
    {
        private Subject<ProgressUpdateArgs> _progress = new Subject<ProgressUpdateArgs>();

        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~ProgressUpdateService()
        {
            Dispose(false);
        }

        public void UpdateProgress(ProgressUpdateArgs args)
        {
            // Once disposed the subject is null, and reports are dropped silently instead of
            // throwing.
            _progress?.OnNext(args);
        }

        public IObservable<ProgressUpdateArgs> Progress
        {
            // The subject itself is returned, not an AsObservable wrapper.
            get { return _progress; }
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
                _progress?.Dispose();
                _progress = null;
            }

            _disposed = true;
        }
    }
}
