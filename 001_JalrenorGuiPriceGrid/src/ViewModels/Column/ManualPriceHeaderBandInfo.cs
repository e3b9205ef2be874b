/*
 * Holds the bindable state of a manual price column header, which groups the manual price band and
 * the chat price band. Values arrive through the setters, SetDetails and SetManualCurve. Each
 * setter raises PropertyChanged, and only SubscribeUpdates skips unchanged values. Dispose
 * releases the controller and both owned bands.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class ManualPriceHeaderBandInfo : BindableBase, IPriceBandHeaderInfo
    {
        /// <summary>
        /// Optional, because Dispose uses a null-conditional call, so a null controller is allowed.
        /// </summary>
        private readonly IDisposable _controller;
        private ObservableCollection<IBandInfo> _bandInfos;
        private string _header;
        private CurveGroup _curveGroup;
        private string _curveTimestamp;
        private bool _subscribeUpdates;
        private IObservable<ManualCurveDefinition<MonthlyTenor>> _manualCurve;
        private bool _canUseChatPrice;
        private bool _showChatPrice;

        private int _visibleIndex;
        private int _adjustedVisibleIndex;
        private bool _isVisible;
        private HorizontalAlignment _headerAlignment;
        private bool _disposed;

        public ManualPriceHeaderBandInfo(IDisposable controller, BandHeaderType bandHeaderType, ManualPriceBandInfo manualPrice, ChatPriceBandInfo chatPrice)
        {
            _controller = controller;
            BandHeaderType = bandHeaderType;
            ManualPriceBandInfo = manualPrice;
            ChatPriceBandInfo = chatPrice;
        }

        /// <summary>
        /// Has a setter but raises no PropertyChanged, so a header already shown keeps the template
        /// that BandHeaderTemplateSelector picked for the old value.
        /// </summary>
        public BandHeaderType BandHeaderType { get; set; }

        /// <summary>
        /// Null-safe: returns default(LinkedCurve) until SetDetails supplies details.
        /// </summary>
        public LinkedCurve LinkedCurve => Details() != null ? Details().LinkedCurve : default(LinkedCurve);

        public void SetDetails(BandInfoDetails value) { _details = value; }

        public BandInfoDetails Details()
        {
            return _details;
        }

        /// <summary>
        /// Stores the observable as given and subscribes to nothing, so ManualCurve() returns that
        /// same instance for callers to subscribe to.
        /// </summary>
        public void SetManualCurve(IObservable<ManualCurveDefinition<MonthlyTenor>> value) { _manualCurve = value; }

        public IObservable<ManualCurveDefinition<MonthlyTenor>> ManualCurve()
        {
            return _manualCurve;
        }

        public ManualPriceBandInfo ManualPriceBandInfo { get; }

        public ChatPriceBandInfo ChatPriceBandInfo { get; }

        /// <summary>
        /// A separate collection from the two band properties; nothing here fills it.
        /// </summary>
        public ObservableCollection<IBandInfo> BandInfos
        {
            get => _bandInfos;
            set
            {
                _bandInfos = value;
                RaisePropertyChanged(nameof(BandInfos));
            }
        }

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                RaisePropertyChanged(nameof(Header));
            }
        }

        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged(nameof(CurveGroup));
            }
        }

        public string CurveTimestamp
        {
            get => _curveTimestamp;
            set
            {
                _curveTimestamp = value;
                RaisePropertyChanged(nameof(CurveTimestamp));
            }
        }

        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Equality guard: only a real change raises PropertyChanged.
                if (_subscribeUpdates == value)
                    return;
                _subscribeUpdates = value;
                RaisePropertyChanged(nameof(SubscribeUpdates));
            }
        }

        /// <summary>
        /// CanUseChatPrice and ShowChatPrice are separate flags, and setting one does not adjust
        /// the other.
        /// </summary>
        public bool CanUseChatPrice
        {
            get => _canUseChatPrice;
            set
            {
                _canUseChatPrice = value;
                RaisePropertyChanged(nameof(CanUseChatPrice));
            }
        }

        public bool ShowChatPrice
        {
            get => _showChatPrice;
            set
            {
                _showChatPrice = value;
                RaisePropertyChanged(nameof(ShowChatPrice));
            }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                _visibleIndex = value;
                RaisePropertyChanged(nameof(VisibleIndex));
            }
        }

        /// <summary>
        /// Stored beside VisibleIndex, with no link between the two in this class.
        /// </summary>
        public int AdjustedVisibleIndex
        {
            get => _adjustedVisibleIndex;
            set
            {
                _adjustedVisibleIndex = value;
                RaisePropertyChanged(nameof(AdjustedVisibleIndex));
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }
        public HorizontalAlignment HeaderAlignment
        {
            get => _headerAlignment;
            set
            {
                _headerAlignment = value;
                RaisePropertyChanged(nameof(HeaderAlignment));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Guarded by _disposed so the controller and the bands are released once.
        /// ManualPriceBandInfo has its own guard, so disposing it again from elsewhere returns
        /// early.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                _controller?.Dispose();

                // Both bands are disposed without null checks, so the constructor must receive
                // non-null band infos.
                ManualPriceBandInfo.Dispose();
                ChatPriceBandInfo.Dispose();
            }
            _disposed = true;
        }

        /// <summary>
        /// The finalizer path leaves managed members alone and only sets the flag.
        /// </summary>
        ~ManualPriceHeaderBandInfo()
        {
            Dispose(false);
        }

        private BandInfoDetails _details;
    }
}
