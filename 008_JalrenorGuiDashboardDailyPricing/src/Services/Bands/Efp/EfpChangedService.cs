/*
 * Keeps an EFP band's HasChanges flag in line with its rows. Each daily row is projected to its
 * EFP narrative, the list re-emits when any narrative's HasChanged changes, and the band is
 * flagged if at least one narrative has changed. AttachBandInfo must run before updates arrive,
 * because the handler writes to the attached band. The subscription lives in a SerialDisposable,
 * so calling SubscribeUpdates again disposes the previous subscription and replaces it.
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
    internal sealed class EfpChangedService : IEfpChangedService, IDisposable
    {
        private readonly SerialDisposable _disposable = new SerialDisposable();
        private EfpBand _band;
        private bool _disposed;

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~EfpChangedService()
        {
            Dispose(false);
        }

        public void AttachBandInfo(EfpBand band)
        {
            this._band = band;
        }

        public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
        {
            // AutoRefresh turns HasChanged notifications into refreshes. ToCollection then emits
            // the full current list on edits as well as on adds and removes.
            _disposable.Disposable = dailyPrices
                .Transform(row => row.EfpNarrative)
                .AutoRefresh(efp => efp.HasChanged)
                .ToCollection()
                .Subscribe(UpdateHasChanges);
        }

        public void UnsubscribeUpdates()
        {
            // Ends the current subscription but leaves the SerialDisposable usable for a later
            // SubscribeUpdates.
            _disposable.Disposable?.Dispose();
        }

        private void UpdateHasChanges(IEnumerable<EfpNarrativeViewModel> efpNarratives)
        {
            // An empty row list gives false.
            _band.HasChanges = efpNarratives.Any(efp => efp.HasChanged);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing) {
            // The guard makes repeated Dispose calls harmless. The finalizer passes false and
            // touches no managed objects.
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
