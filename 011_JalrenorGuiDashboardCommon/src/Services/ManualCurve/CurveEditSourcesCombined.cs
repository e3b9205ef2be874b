/*
 * Combines a changing set of curve edit sources into one HasChanges stream. Adding or removing a
 * source disposes the current combined subscription, changes the list and calls SubscribeClients
 * to build it again over the new list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve
{
    public sealed partial class CurveEditSourcesCombined : ICurveEditSourcesCombined
    {
        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~CurveEditSourcesCombined()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Backed by a BehaviorSubject that starts at false, so a subscriber gets the latest value
        /// at once.
        /// </summary>
        public IObservable<bool> HasChanges => _hasChanges.AsObservable();

        private readonly List<ICurveEditSource> _curveEditSources = new();
        
        private readonly SerialDisposable _disposable = new();
        
        private readonly BehaviorSubject<bool> _hasChanges = new(false);

        public void AddEditSource(ICurveEditSource editSource)
        {
            // Adding a source twice, or removing one that is absent, changes nothing and keeps the
            // current subscription.
            if (_curveEditSources.Contains(editSource))
            {
                return;
            }

            _disposable.Disposable?.Dispose();

            _curveEditSources.Add(editSource);

            SubscribeClients();
        }

        public void RemoveEditSource(ICurveEditSource editSource)
        {
            if (!_curveEditSources.Contains(editSource))
            {
                return;
            }

            _disposable.Disposable?.Dispose();

            _curveEditSources.Remove(editSource);

            SubscribeClients();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                // Disposing the SerialDisposable also disposes whatever subscription it holds.
                _disposable.Dispose();
            }

            _disposed = true;
        }
    }
}
