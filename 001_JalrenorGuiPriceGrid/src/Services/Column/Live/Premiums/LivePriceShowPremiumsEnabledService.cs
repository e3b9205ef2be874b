/*
 * Computes whether the show-premiums toggle is enabled for a band from three properties of its
 * premiums band. The current premiums state is pushed first. After that, every change to
 * CanUndoPremiums, HasErrors or ShowPremiums re-runs the rule and writes ShowPremiumsEnabled on
 * the header band. AttachBandInfo must be called before SubscribeUpdates.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using JetBrains.Annotations;
using static System.Reactive.Disposables.Disposable;
using Observable = System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    [UsedImplicitly]
    internal sealed class LivePriceShowPremiumsEnabledService : ILivePriceShowPremiumsEnabledService
    {
        private readonly SerialDisposable _disposable = new();

        private LivePriceHeaderBandInfo? _bandInfo;

        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~LivePriceShowPremiumsEnabledService()
        {
            Dispose(disposing: false);
        }

        public void AttachBandInfo(LivePriceHeaderBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            // StartWith applies the rule once straight away, so the toggle has a correct state
            // before any property changes.
            _disposable.Disposable = _bandInfo!
                                    .PremiumsBandInfo
                                    .ObservePropertiesChanged(
                                                              vm => vm.CanUndoPremiums,
                                                              vm => vm.HasErrors,
                                                              vm => vm.ShowPremiums
                                                             )
                                    .StartWith(_bandInfo.PremiumsBandInfo)
                                    .Subscribe(UpdateShowPremiumsEnabled);
        }

        public void UnsubscribeUpdates()
        {
            _disposable.Disposable?.Dispose();
        }

        /// <summary>
        /// While premiums are hidden, the toggle is always enabled so they can be opened. Once
        /// shown, it can be turned off only when there are no undoable edits and no errors.
        /// Example: ShowPremiums true, CanUndoPremiums true and HasErrors false disables it; the
        /// same with CanUndoPremiums false enables it.
        /// </summary>
        private void UpdateShowPremiumsEnabled(PremiumsBandInfo premiums)
        {
            if (!premiums.ShowPremiums)
            {
                _bandInfo!.ShowPremiumsEnabled = true;
                return;
            }

            _bandInfo!.ShowPremiumsEnabled = premiums is { CanUndoPremiums: false, HasErrors: false };
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposable.Disposable?.Dispose();
            }

            _disposed = true;
        }
    }
}
