/*
 * Holds the bindable state for a chat-price band that also owns two disposable resources: the
 * controller passed to the constructor and the column info assigned later. Disposing the band
 * disposes both, and a flag makes sure this happens only once. The finalizer path only marks the
 * instance as disposed. The curve group, column, visibility and visible-index setters notify on
 * every assignment, while SubscribeUpdates notifies only on an actual change.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class ChatPriceBandInfo : BindableBase, IBandInfo, IDisposable
    {
        private readonly IDisposable _controller;
        private BandInfoDetails _details;
        private ColumnInfo _chatPriceColumnInfo;
        private CurveGroup _curveGroup;
        private bool _showChatPrice;
        private bool _subscribeUpdates;
        private int _visibleIndex;
        private bool _disposed;

        /// <summary>
        /// The controller may be null, and disposal tolerates that through the null-conditional
        /// call.
        /// </summary>
        public ChatPriceBandInfo(IDisposable controller)
        {
            _controller = controller;
            BandType = BandType.ChatPriceBand;
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false, so no managed objects are touched from the finalizer thread.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~ChatPriceBandInfo()
        {
            Dispose(false);
        }

        public BandType BandType { get; }
        public void SetDetails(BandInfoDetails value) => _details = value;
        public BandInfoDetails Details() => _details;

        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged(nameof(CurveGroup));
            }
        }

        public ColumnInfo ChatPriceColumnInfo
        {
            get => _chatPriceColumnInfo;
            set
            {
                _chatPriceColumnInfo = value;
                RaisePropertyChanged(nameof(ChatPriceColumnInfo));
            }
        }

        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                if (_subscribeUpdates == value) return;
                _subscribeUpdates = value;
                RaisePropertyChanged(nameof(SubscribeUpdates));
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
                RaisePropertyChanged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // A second call returns here, so the controller and the column are disposed at most
            // once.
            if (_disposed) return;

            if (disposing)
            {
                _controller?.Dispose();
                _chatPriceColumnInfo.Dispose();
            }

            _disposed = true;
        }
    }
}
