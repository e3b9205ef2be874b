/*
 * Holds the bindable state for a live-price band. This includes tradeability flags used through
 * IToggleIsTradeable, publisher and sourcing flags, a validity status and change-on-close
 * visibility. Details, the price-curve setting and the price-curve stream are set and read through
 * method pairs, and LinkedCurveId is derived from the details. Most setters return early when the
 * value is unchanged, so reassigning a value raises no PropertyChanged. Disposal releases the
 * constructor's controller and the live-price column info, once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class LivePriceBandInfo : BindableBase, IToggleIsTradeable, IBandInfo, IDisposable
    {
        private readonly IDisposable _controller;
        private BandInfoDetails _details;
        private CurveGroup _curveGroup;
        private ColumnInfo _livePriceColumnInfo;
        private bool _subscribeUpdates;
        private PriceCurveSetting _priceCurveSetting;
        private IObservable<PriceCurve> _priceCurve;
        private bool _isTradeable;
        private bool _isExternallySourced;
        private bool _canEditIsTradeable;
        private bool _currentUserIsPublisher;
        private ValidityIndicator _ragStatus;
        private bool _showChangeOnClose;
        private int _visibleIndex;
        private bool _disposed;

        /// <summary>
        /// The band type is fixed here, and a null controller is tolerated by Dispose.
        /// </summary>
        public LivePriceBandInfo(IDisposable controller)
        {
            _controller = controller;
            BandType = BandType.LivePriceBand;
        }

        /// <summary>
        /// Only runs when Dispose was skipped. Passing false means the controller and the column
        /// are left alone.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~LivePriceBandInfo()
        {
            Dispose(false);
        }

        public BandType BandType { get; }
        public void SetDetails(BandInfoDetails value) => _details = value;

        public BandInfoDetails Details() => _details;

        public void SetPriceCurveSetting(PriceCurveSetting value) => _priceCurveSetting = value;
        public PriceCurveSetting PriceCurveSetting() => _priceCurveSetting;
        /// <summary>
        /// Yields null when no details are attached; otherwise it yields the Id of the details'
        /// linked curve.
        /// </summary>
        public int? LinkedCurveId => Details()?.LinkedCurve.Id;

        /// <summary>
        /// Only stores the stream, so subscribing and disposing any subscriptions are left to the
        /// caller.
        /// </summary>
        public void SetPriceCurve(IObservable<PriceCurve> value) => _priceCurve = value;

        public IObservable<PriceCurve> PriceCurve()
        {
            return _priceCurve;
        }

        /// <summary>
        /// LivePriceColumnInfo, CurveGroup and VisibleIndex have unguarded setters that notify on
        /// every assignment, even of the same value.
        /// </summary>
        public ColumnInfo LivePriceColumnInfo
        {
            get => _livePriceColumnInfo;
            set
            {
                _livePriceColumnInfo = value;
                RaisePropertyChanged();
            }
        }
        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged();
            }
        }
        public bool IsExternallySourced
        {
            get => _isExternallySourced;
            set
            {
                if (_isExternallySourced == value) return;
                _isExternallySourced = value;
                RaisePropertyChanged();
            }
        }

        public bool IsTradeable
        {
            get => _isTradeable;
            set
            {
                if (_isTradeable == value) return;
                _isTradeable = value;
                RaisePropertyChanged();
            }
        }

        public bool CanEditIsTradeable
        {
            get => _canEditIsTradeable;
            set
            {
                if (_canEditIsTradeable == value) return;
                _canEditIsTradeable = value;
                RaisePropertyChanged();
            }
        }
        
        public bool CurrentUserIsPublisher
        {
            get => _currentUserIsPublisher;
            set
            {
                if (_currentUserIsPublisher == value) return;
                _currentUserIsPublisher = value;
                RaisePropertyChanged();
            }
        }

        public ValidityIndicator RagStatus
        {
            get => _ragStatus;
            set
            {
                // Compares enum values, so reassigning the current status raises nothing.
                if (_ragStatus == value) return;
                _ragStatus = value;
                RaisePropertyChanged();
            }
        }

        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                if (_subscribeUpdates == value) return;
                _subscribeUpdates = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowChangeOnClose
        {
            get => _showChangeOnClose;
            set
            {
                if (_showChangeOnClose == value) return;
                _showChangeOnClose = value;
                RaisePropertyChanged(); 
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
            // A second call returns here, so neither the controller nor the column is disposed
            // twice.
            if (_disposed) return;

            if (disposing)
            {
                _controller?.Dispose();
                // The band disposes this column info as part of its own disposal, so it acts as
                // the column's owner.
                LivePriceColumnInfo.Dispose();
            }

            _disposed = true;
        }
    }
}
