/*
 * Holds the bindable state of the premiums band. This covers the bid and ask margin column info,
 * flags for which margin dependency actions are allowed, undo and update state, validation output,
 * and the commands bound to them. Everything is pushed in by the owner through the setters,
 * SetDetails and SetPriceCurve. The setters raise PropertyChanged, and CurrentUserIsPublisher,
 * CanUndoPremiums and SubscribeUpdates skip the event when the value is unchanged. LinkedCurve
 * reads straight through Details(), so SetDetails must run before anything reads it. Dispose
 * releases the controller and both margin column infos.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class PremiumsBandInfo : BindableBase, IBandInfo
    {
        /// <summary>
        /// Optional controller, because Dispose calls it through a null-conditional.
        /// </summary>
        private readonly IDisposable _controller;
        private CurveGroup _curveGroup;
        private ColumnInfo _bidMarginColumnInfo;
        private ColumnInfo _askMarginColumnInfo;
        private bool _canSetMarginParent;
        private bool _canSetMarginChildren;
        private bool _canSetMarginChildrenBelowParent;
        private bool _canClearMarginDependencies;
        private bool _currentUserIsPublisher;
        private bool _showPremiums;
        private bool _canUndoOverrides;
        private bool _canUpdatePremiums;
        private bool _premiumsChanged;
        private bool _hasErrors;
        private string _validationText;
        private DelegateCommand _undoPremiumsCommand;
        private DelegateCommand _updatePremiumsCommand;
        private DelegateCommand _scrollToMarginErrorsCommand;
        private bool _subscribeUpdates;
        /// <summary>
        /// Null until SetPriceCurve is called.
        /// </summary>
        private IObservable<PriceCurve> _priceCurve;
        
        private int _visibleIndex;
        private bool _disposed;
        
        public PremiumsBandInfo(IDisposable controller)
        {
            _controller = controller;
            // BandType is fixed to PremiumsBand, so BandTemplateSelector always picks
            // PremiumsBandTemplate for this band.
            BandType = BandType.PremiumsBand;
        }

        public BandType BandType { get; }

        public void SetDetails(BandInfoDetails value) { _details = value; }

        public BandInfoDetails Details()
        {
            return _details;
        }

        /// <summary>
        /// Unlike the header classes, there is no null check here. Before SetDetails is called,
        /// Details() is null, and reading LinkedCurve throws NullReferenceException.
        /// </summary>
        public LinkedCurve LinkedCurve => Details().LinkedCurve;

        /// <summary>
        /// The observable is stored as given and not subscribed here; PriceCurve() returns that
        /// same instance.
        /// </summary>
        public void SetPriceCurve(IObservable<PriceCurve> value) { _priceCurve = value; }

        public IObservable<PriceCurve> PriceCurve()
        {
            return _priceCurve;
        }


        /// <summary>
        /// Both margin column infos must be set before Dispose, which disposes them without null
        /// checks.
        /// </summary>
        public ColumnInfo BidMarginColumnInfo
        {
            get => _bidMarginColumnInfo;
            set
            {
                _bidMarginColumnInfo = value;
                RaisePropertyChanged(nameof(BidMarginColumnInfo));
            }
        }

        public ColumnInfo AskMarginColumnInfo
        {
            get => _askMarginColumnInfo;
            set
            {
                _askMarginColumnInfo = value;
                RaisePropertyChanged(nameof(AskMarginColumnInfo));
            }
        }

        /// <summary>
        /// The four margin dependency flags are independent and set by the owner; this class does
        /// not derive any of them from another or from CurrentUserIsPublisher.
        /// </summary>
        public bool CanSetMarginParent
        {
            get => _canSetMarginParent;
            set
            {
                _canSetMarginParent = value;
                RaisePropertyChanged(nameof(CanSetMarginParent));
            }
        }

        public bool CanSetMarginChildren
        {
            get => _canSetMarginChildren;
            set
            {
                _canSetMarginChildren = value;
                RaisePropertyChanged(nameof(CanSetMarginChildren));
            }
        }

        public bool CanSetMarginChildrenBelowParent
        {
            get => _canSetMarginChildrenBelowParent;
            set
            {
                _canSetMarginChildrenBelowParent = value;
                RaisePropertyChanged(nameof(CanSetMarginChildrenBelowParent));
            }
        }

        public bool CanClearMarginDependencies
        {
            get => _canClearMarginDependencies;
            set
            {
                _canClearMarginDependencies = value;
                RaisePropertyChanged(nameof(CanClearMarginDependencies));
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

        public bool CurrentUserIsPublisher
        {
            get => _currentUserIsPublisher;
            set
            {
                if (_currentUserIsPublisher == value)
                    return;
                _currentUserIsPublisher = value;
                RaisePropertyChanged(nameof(CurrentUserIsPublisher));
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

        /// <summary>
        /// Backed by _canUndoOverrides, so the field name differs from the property; assigning the
        /// current value raises nothing.
        /// </summary>
        public bool CanUndoPremiums
        {
            get => _canUndoOverrides;
            set
            {
                if (_canUndoOverrides == value)
                    return;
                _canUndoOverrides = value;
                RaisePropertyChanged(nameof(CanUndoPremiums));
            }
        }

        /// <summary>
        /// CanUpdatePremiums and PremiumsChanged are stored separately and always notify, even when
        /// the value does not change.
        /// </summary>
        public bool CanUpdatePremiums
        {
            get => _canUpdatePremiums;
            set
            {
                _canUpdatePremiums = value;
                RaisePropertyChanged(nameof(CanUpdatePremiums));
            }
        }

        public bool PremiumsChanged
        {
            get => _premiumsChanged;
            set
            {
                _premiumsChanged = value;
                RaisePropertyChanged(nameof(PremiumsChanged));
            }
        }

        /// <summary>
        /// HasErrors and ValidationText are set independently, and neither updates the other.
        /// </summary>
        public bool HasErrors

        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                RaisePropertyChanged(nameof(HasErrors));
            }
        }

        public string ValidationText

        {
            get => _validationText;
            set
            {
                _validationText = value;
                RaisePropertyChanged(nameof(ValidationText));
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
        /// The commands are built elsewhere; replacing one raises PropertyChanged so bound controls
        /// get the new instance.
        /// </summary>
        public DelegateCommand UpdatePremiumsCommand

        {
            get => _updatePremiumsCommand;
            set
            {
                _updatePremiumsCommand = value;
                RaisePropertyChanged(nameof(UpdatePremiumsCommand));
            }
        }

        public DelegateCommand UndoPremiumsCommand

        {
            get => _undoPremiumsCommand;
            set
            {
                _undoPremiumsCommand = value;
                RaisePropertyChanged(nameof(UndoPremiumsCommand));
            }
        }

        public DelegateCommand ScrollToMarginErrorsCommand

        {
            get => _scrollToMarginErrorsCommand;
            set
            {
                _scrollToMarginErrorsCommand = value;
                RaisePropertyChanged(nameof(ScrollToMarginErrorsCommand));
            }
        }

        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Equality guard: repeated assignments raise PropertyChanged only once.
                if (_subscribeUpdates == value)
                    return;
                _subscribeUpdates = value;
                RaisePropertyChanged(nameof(SubscribeUpdates));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Second and later calls return here, so the controller and the column infos are
            // disposed once.
            if (_disposed)
                return;
            if (disposing)
            {
                // The controller is disposed first, then the bid margin column info, then the ask
                // margin column info.
                _controller?.Dispose();

                BidMarginColumnInfo.Dispose();
                AskMarginColumnInfo.Dispose();
            }
            _disposed = true;
        }
        
        /// <summary>
        /// The finalizer path sets only the flag, and managed members are not touched when
        /// disposing is false.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~PremiumsBandInfo()
        {
            Dispose(false);
        }

        /// <summary>
        /// Null until SetDetails runs; LinkedCurve depends on it.
        /// </summary>
        private BandInfoDetails _details;
    }
}
