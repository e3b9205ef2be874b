/*
 * Relays requests to remove a price band. Each call to RemovePriceBand pushes the linked curve to
 * the current subscribers of OnRemovePriceBand. Nothing is replayed, so a late subscriber misses
 * earlier requests. Once disposed, the subject throws on further pushes or subscriptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    public sealed class RemovePriceBandService : IRemovePriceBandService
    {
        private readonly Subject<LinkedCurve> _removePriceBand = new();

        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~RemovePriceBandService()
        {
            Dispose(false);
        }
        
        public void RemovePriceBand(LinkedCurve linkedCurve)
        {
            _removePriceBand.OnNext(linkedCurve);
        }

        /// <summary>
        /// AsObservable hides the subject, so subscribers cannot push values themselves.
        /// </summary>
        public IObservable<LinkedCurve> OnRemovePriceBand => _removePriceBand.AsObservable();

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
                _removePriceBand.Dispose();
            _disposed = true;
        }
    }
}
