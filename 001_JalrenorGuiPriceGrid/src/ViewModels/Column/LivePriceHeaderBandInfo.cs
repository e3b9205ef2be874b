/*
 * Holds the bindable state of a live price column header, which groups the live price,
 * change-on-close and premiums bands under one header. Owners push values in through the setters
 * and SetDetails, and each setter raises PropertyChanged so that bound headers refresh; only
 * SubscribeUpdates skips the event when the value is unchanged. The BandHeaderType given to the
 * constructor decides which template BandHeaderTemplateSelector picks. Dispose releases the
 * controller passed in plus the live price and premiums bands, while the change-on-close band is
 * held but not disposed by this class.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class LivePriceHeaderBandInfo : BindableBase, IPriceBandHeaderInfo
    {
        /// <summary>
        /// Disposable handed in at construction and released with this header. It is called without
        /// a null check, so Dispose needs a non-null controller.
        /// </summary>
        private readonly IDisposable _controller;
        private ObservableCollection<IBandInfo> _bandInfos;
        private string _header;
        private CurveGroup _curveGroup;
        private string _curveTimestamp;
        private string _publicationDetails;
        private bool _currentUserIsPublisher;
        private bool _canShowPremiums;
        private bool _showPremiums;
        private bool _showPremiumsEnabled;
        private bool _subscribeUpdates;

        private int _visibleIndex;
        private int _adjustedVisibleIndex;
        private bool _isVisible;
        private HorizontalAlignment _headerAlignment;
        private bool _disposed;

        /// <summary>
        /// The three band infos are stored as given and exposed through get-only properties;
        /// BandInfos is a separate settable collection that is not filled here.
        /// </summary>
        public LivePriceHeaderBandInfo(IDisposable controller, BandHeaderType bandHeaderType,
            LivePriceBandInfo livePrice, ChangeOnCloseBandInfo changeOnClose, PremiumsBandInfo premiums)
        {
            _controller = controller;
            BandHeaderType = bandHeaderType;
            LivePriceBandInfo = livePrice;
            ChangeOnCloseBandInfo = changeOnClose;
            PremiumsBandInfo = premiums;
        }

        public BandHeaderType BandHeaderType { get; }

        /// <summary>
        /// Returns default(LinkedCurve) until SetDetails has supplied non-null details, so reading
        /// it before SetDetails does not throw.
        /// </summary>
        public LinkedCurve LinkedCurve => Details() != null ? Details().LinkedCurve : default(LinkedCurve);

        /// <summary>
        /// Details are held in a plain field without change notification, so bindings to
        /// LinkedCurve do not refresh when SetDetails is called.
        /// </summary>
        public void SetDetails(BandInfoDetails value) { _details = value; }

        public BandInfoDetails Details()
        {
            return _details;
        }

        public LivePriceBandInfo LivePriceBandInfo { get; }

        public ChangeOnCloseBandInfo ChangeOnCloseBandInfo { get; }

        public PremiumsBandInfo PremiumsBandInfo { get; }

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

        public string PublicationDetails
        {
            get => _publicationDetails;
            set
            {
                _publicationDetails = value;
                RaisePropertyChanged(nameof(PublicationDetails));
            }
        }

        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Equality guard: assigning the same flag twice raises PropertyChanged only once.
                if (_subscribeUpdates == value)
                    return;
                _subscribeUpdates = value;
                RaisePropertyChanged(nameof(SubscribeUpdates));
            }
        }

        public bool CurrentUserIsPublisher
        {
            get => _currentUserIsPublisher;
            set
            {
                _currentUserIsPublisher = value;
                RaisePropertyChanged(nameof(CurrentUserIsPublisher));
            }
        }


        public bool CanShowPremiums
        {
            get => _canShowPremiums;
            set
            {
                _canShowPremiums = value;
                RaisePropertyChanged(nameof(CanShowPremiums));
            }
        }

        public bool ShowPremiums
        {
            get => _showPremiums;
            set
            {
                _showPremiums = value;
                RaisePropertyChanged(nameof(ShowPremiums));
            }
        }

        public bool ShowPremiumsEnabled
        {
            get => _showPremiumsEnabled;
            set
            {
                _showPremiumsEnabled = value;
                RaisePropertyChanged(nameof(ShowPremiumsEnabled));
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
        /// Stored separately from VisibleIndex; nothing in this class derives one from the other.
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
        /// Standard dispose pattern: disposing is true when called from Dispose and false when
        /// called from the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Makes a second Dispose call a no-op, so the controller and the bands are released at
            // most once.
            if (_disposed)
                return;
            // Managed members are only touched when called from Dispose; from the finalizer they
            // may already be finalized, so only the flag is set.
            if (disposing)
            {
                _controller.Dispose();

                LivePriceBandInfo.Dispose();
                PremiumsBandInfo.Dispose();
            }
            _disposed = true;
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~LivePriceHeaderBandInfo()
        {
            Dispose(false);
        }

        /// <summary>
        /// Null until SetDetails is called; LinkedCurve checks for that.
        /// </summary>
        private BandInfoDetails _details;
    }
}
