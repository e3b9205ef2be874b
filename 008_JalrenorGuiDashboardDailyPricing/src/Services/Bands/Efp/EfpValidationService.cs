/*
 * Keeps an EFP band's error state in line with its rows. Each row is projected to its EFP
 * narrative, and the list re-emits whenever a narrative's IsMonthValid or IsValueValid changes.
 * The band is marked in error if any narrative fails either check. AttachBandInfo must come before
 * updates arrive, because Validate writes to the attached band. One subscription is held at a time
 * through the SerialDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp
{
    internal sealed class EfpValidationService : IEfpValidationService, IDisposable
    {
        private readonly SerialDisposable _disposable = new SerialDisposable();
        private EfpBand _band;
        private bool _disposed;

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~EfpValidationService()
        {
            Dispose(false);
        }

        public void AttachBandInfo(EfpBand band)
        {
            this._band = band;
        }

        public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
        {
            // The two AutoRefresh calls chain, so a change to either flag triggers a full
            // re-validation.
            _disposable.Disposable = dailyPrices
                .Transform(row => row.EfpNarrative)
                .AutoRefresh(efp => efp.IsMonthValid)
                .AutoRefresh(efp => efp.IsValueValid)
                .ToCollection()
                .Subscribe(Validate);
        }

        public void UnsubscribeUpdates()
        {
            _disposable.Disposable?.Dispose();
        }

        private void Validate(IEnumerable<EfpNarrativeViewModel> efpNarratives)
        {
            // For example, three rows where one has a valid month but an invalid value gives true,
            // and an empty list gives false.
            _band.HasErrors = efpNarratives
                .Any(efp => !efp.IsMonthValid || !efp.IsValueValid);

            // ErrorText is reset to null once every narrative is valid, so the message disappears
            // again.
            _band.ErrorText = _band.HasErrors ? "Missing EFP Values(s)" : null;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing) {
            // The guard makes repeated Dispose calls harmless. The finalizer passes false and
            // skips managed cleanup.
            if(_disposed) {
                return;
            }

            if (disposing) {
                _disposable.Dispose();
            }

            _disposed = true;
        }
    }
}
