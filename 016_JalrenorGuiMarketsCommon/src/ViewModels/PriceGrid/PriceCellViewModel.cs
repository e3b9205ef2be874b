/*
 * Wraps one price grid cell in one of two modes: live mode, with live price, change-on-close and
 * tenor-premium view models plus an owned controller, or manual mode, with a manual-override view
 * model. IsSelected and MidPrice read from whichever part is present, and Dispose releases the
 * controller and the override.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Jalrenor.Gui.Common.PriceGrid.ViewModels;
    using Model;
    using Prism.Mvvm;

    /// <summary>
    /// Provides a view model for the price grid cell. Handles all of the intricacies of the
    /// interactions with the customized price grid control.
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public sealed class PriceCellViewModel : BindableBase, IDisposable
    {
        private readonly IDisposable _controller;
        /// <summary>
        /// Set after construction through SetPriceCellInfo and read back through PriceCellInfo; it
        /// stays null until then.
        /// </summary>
        private PriceCellInfo _priceCellInfo;
        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~PriceCellViewModel()
        {
            Dispose(false);
        }

        public PriceCellViewModel(IDisposable controller, LivePriceViewModel livePrice, ChangeOnCloseViewModel changeOnClose, TenorPremiumViewModel tenorPremium)
        {
            _controller = controller;
            LivePrice = livePrice;
            ChangeOnClose = changeOnClose;
            TenorPremium = tenorPremium;
        }

        /// <summary>
        /// Manual mode leaves LivePrice, ChangeOnClose, TenorPremium and the controller null, so
        /// code that reads them must check for null.
        /// </summary>
        public PriceCellViewModel(ManualOverrideViewModel manualOverride)
        {
            ManualOverride = manualOverride;
        }

        public LivePriceViewModel LivePrice { get; }

        public ChangeOnCloseViewModel ChangeOnClose { get; }

        public TenorPremiumViewModel TenorPremium { get; }
        
        public ManualOverrideViewModel ManualOverride { get; }

        public void SetPriceCellInfo(PriceCellInfo priceCellInfo)
        {
            _priceCellInfo = priceCellInfo;
        }

        public PriceCellInfo PriceCellInfo() => _priceCellInfo;

        /// <summary>
        /// Live selection wins when LivePrice exists. Otherwise the manual override's selection is
        /// used, and the result is false when neither is present.
        /// </summary>
        public bool IsSelected => LivePrice?.IsSelected ?? ManualOverride?.IsSelected ?? false;

        /// <summary>
        /// Live mode reads the live price's MidPrice.Value; manual mode reads the override's
        /// MidPrice, or null when there is no override.
        /// </summary>
        public decimal? MidPrice => LivePrice == null ? ManualOverride?.MidPrice : LivePrice.MidPrice.Value;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if(_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Both calls are null-conditional because each constructor leaves one of these
                // null.
                _controller?.Dispose();
                ManualOverride?.Dispose();
            }

            _disposed = true;
        }
    }
}
