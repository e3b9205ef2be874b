/*
 * Keeps one row's tenor premium consistent by passing its margin and price changes to the margin
 * calculator. SubscribeMargins attaches to a single row at a time: it drops any earlier
 * subscriptions, then watches whether the manual mid price is present and each edit of the bid or
 * ask margin. The row's IsExtended flag is passed to the calculator as isOptional. Margin edits
 * are skipped while the premium's IsAutoUpdate is set, and a shared reentrancy flag drops any
 * change raised while a calculation is already running. UnsubscribeMargins or Dispose releases the
 * subscriptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums
{
    internal sealed class CoerceMarginEditValuesService : ICoerceMarginEditValuesService, IDisposable
    {
        private readonly ITenorPremiumsMarginCalculator _marginCalculator;
        /// <summary>
        /// Subscriptions for the single row currently tracked; null before the first
        /// SubscribeMargins and after UnsubscribeMargins.
        /// </summary>
        private CompositeDisposable _disposables;

        public CoerceMarginEditValuesService(ITenorPremiumsMarginCalculator marginCalculator) => _marginCalculator = marginCalculator;

        [ExcludeFromCodeCoverage]
        ~CoerceMarginEditValuesService() => Dispose(false);

        public void SubscribeMargins(DailyPriceRowViewModel dailyPrice)
        {
            // Disposing the previous row's subscriptions first means only the latest row passed in
            // drives the calculator.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            // Only a switch between having and lacking a mid price recalculates: 101.5 to 102.0 is
            // ignored, but 101.5 to null is not. The current edit values of both margins are sent
            // along.
            dailyPrice.ManualPriceCell.ObservePropertyChanged(dp => dp.MidPrice)
                .Select(dp => dp.MidPrice.HasValue)
                .DistinctUntilChanged()
                .Subscribe(hasPrice => CoerceBidAskMargins(
                    dailyPrice.TenorPremium,
                    dailyPrice.TenorPremium.BidMargin.Margin.EditValue,
                    dailyPrice.TenorPremium.AskMargin.Margin.EditValue,
                    hasPrice,
                    dailyPrice.IsExtended))
                .AddTo(_disposables);

            // Edits written while IsAutoUpdate is true, as ClearPremiumsService does, are skipped;
            // whether the row has a price is read at the moment of the edit.
            dailyPrice.TenorPremium.BidMargin.Margin.ObservePropertyChanged(m => m.EditValue)
                .Where(_ => !dailyPrice.TenorPremium.IsAutoUpdate)
                .Select(m => m.EditValue)
                .Subscribe(editValue => CoerceBidMargin(
                    dailyPrice.TenorPremium,
                    editValue,
                    dailyPrice.ManualPriceCell.MidPrice.HasValue,
                    dailyPrice.IsExtended))
                .AddTo(_disposables);

            dailyPrice.TenorPremium.AskMargin.Margin.ObservePropertyChanged(m => m.EditValue)
                .Where(_ => !dailyPrice.TenorPremium.IsAutoUpdate)
                .Select(m => m.EditValue)
                .Subscribe(editValue => CoerceAskMargin(
                    dailyPrice.TenorPremium,
                    editValue,
                    dailyPrice.ManualPriceCell.MidPrice.HasValue,
                    dailyPrice.IsExtended))
                .AddTo(_disposables);
        }

        public void UnsubscribeMargins()
        {
            _disposables?.Dispose();
            _disposables = null;
        }

        /// <summary>
        /// Shared by all three coerce methods, so when the calculator's own writes raise further
        /// EditValue changes, those nested calls return at once instead of recalculating again.
        /// </summary>
        private bool _isCoercingMargins;
        private void CoerceBidAskMargins(TenorPremiumViewModel tenorPremium, decimal? bidMargin, decimal? askMargin, bool hasPrice, bool isOptional)
        {
            if (_isCoercingMargins) return;
            _isCoercingMargins = true;

            _marginCalculator.CalculateTenorPremiumFromBidAskMargins(tenorPremium, bidMargin, askMargin, hasPrice, isOptional);

            _isCoercingMargins = false;
        }

        private void CoerceBidMargin(TenorPremiumViewModel tenorPremium, decimal? bidMargin, bool hasPrice, bool isOptional)
        {
            if (_isCoercingMargins) return;
            _isCoercingMargins = true;

            _marginCalculator.CalculateTenorPremiumFromBidMargin(tenorPremium, bidMargin, hasPrice, isOptional);

            _isCoercingMargins = false;
        }

        private void CoerceAskMargin(TenorPremiumViewModel tenorPremium, decimal? askMargin, bool hasPrice, bool isOptional)
        {
            if (_isCoercingMargins) return;
            _isCoercingMargins = true;

            _marginCalculator.CalculateTenorPremiumFromAskMargin(tenorPremium, askMargin, hasPrice, isOptional);

            _isCoercingMargins = false;
        }

        #region Disposable
        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the finalizer path only the flag is set; the subscriptions are disposed only through
        /// Dispose().
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                _disposables?.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}
