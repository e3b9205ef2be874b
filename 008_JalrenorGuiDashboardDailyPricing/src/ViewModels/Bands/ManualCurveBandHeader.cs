/*
 * View models for the band headers and the manual overrides band of a curve in the daily pricing
 * grid. Each takes a disposable controller in its constructor and disposes it at most once from
 * Dispose; the finalizer only marks the object disposed. Most setters raise PropertyChanged on
 * every assignment, even of an unchanged value, while SubscribeUpdates raises only on a real
 * change and plain auto-properties raise nothing. The headers keep their BandInfoDetails behind
 * SetDetails and Details, so LinkedCurve, which is read from them, is null until SetDetails runs,
 * and replacing the details sends no notification.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands
{
    /// <summary>
    /// Header for a manual curve editing
    /// </summary>
    public sealed class ManualCurveBandHeader : BindableBase, IDisposable
    {
        /// <summary>
        /// Disposed together with this header; it may be null, which Dispose tolerates.
        /// </summary>
        private readonly IDisposable _controller;
        private BandInfoDetails _details;

        /// <summary>
        /// The header does not create the controller, but Dispose disposes it.
        /// </summary>
        public ManualCurveBandHeader(IDisposable controller) => _controller = controller;

        [ExcludeFromCodeCoverage]
        ~ManualCurveBandHeader() => Dispose(false);

        /// <summary>
        /// Assigned from outside; nothing in this class executes it.
        /// </summary>
        private DelegateCommand _updateCurveCommand;

        public DelegateCommand UpdateCurveCommand
        {
            get => _updateCurveCommand;
            set
            {
                _updateCurveCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null until SetDetails has been called, or when the details carry no linked curve.
        /// </summary>
        public LinkedCurve LinkedCurve => Details()?.LinkedCurve;

        /// <summary>
        /// A method rather than a settable property, so replacing the details raises no
        /// PropertyChanged, including for LinkedCurve.
        /// </summary>
        public void SetDetails(BandInfoDetails value) => _details = value;

        public BandInfoDetails Details() => _details;

        /// <summary>
        /// Plain auto-properties, here and for EfpBand: assigning them raises no change
        /// notification.
        /// </summary>
        public ManualOverridesBand ManualOverridesBand { get; set; }

        public EfpBand EfpBand { get; set; }

        private ObservableCollection<IBandInfo> _bandInfos;

        /// <summary>
        /// The information of all the bands to bind against when copy the spreads through the header menu
        /// </summary>
        public ObservableCollection<IBandInfo> BandInfos
        {
            get => _bandInfos;
            set
            {
                _bandInfos = value;
                RaisePropertyChanged();
            }
        }


        private CurveGroup _curveGroup;

        /// <summary>
        /// All the information for this specific curve group
        /// </summary>
        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged();
            }
        }


        private string _header;

        /// <summary>
        /// The name of the header display
        /// </summary>
        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                RaisePropertyChanged();
            }
        }

        private bool _subscribeUpdates;

        /// <summary>
        /// Whether this header will get updates from the service. 
        /// </summary>
        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Unlike the other setters, assigning the same value again is ignored without a
                // notification.
                if (_subscribeUpdates == value) return;
                _subscribeUpdates = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Written from outside; nothing here derives it from HasErrors or any other state.
        /// </summary>
        private bool _canUpdateCurve;

        /// <summary>
        /// Determines whether the Update button is enabled or not
        /// </summary>
        public bool CanUpdateCurve
        {
            get => _canUpdateCurve;
            set
            {
                _canUpdateCurve = value;
                RaisePropertyChanged();
            }
        }


        private bool _hasErrors;
        /// <summary/>
        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                RaisePropertyChanged();
            }
        }


        private string _errorText;
        /// <summary/>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Makes a second Dispose call return immediately.
        /// </summary>
        private bool _disposed;

        /// <summary/>
        public void Dispose()
        {
            // Here the finalizer is suppressed before disposal runs, the reverse of the order used
            // by the other two classes.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// disposing is false only on the finalizer path, where the controller is left alone and
        /// only the flag is set.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                _controller?.Dispose();
            }

            _disposed = true;
        }
    }

    /// <summary>
    /// Describes a table's band information
    /// </summary>
    public sealed class ManualOverridesBand : BindableBase, IBandInfo, ICanUndoChanges, IDisposable
    {
        /// <summary>
        /// Disposed together with the band from Dispose; null is tolerated.
        /// </summary>
        private readonly IDisposable _controller;

        public ManualOverridesBand(IDisposable controller) => _controller = controller;

        [ExcludeFromCodeCoverage]
        ~ManualOverridesBand() => Dispose(false);

        /// <summary>
        /// Assigned from outside; whether undo is possible is reported separately through
        /// CanUndoChanges.
        /// </summary>
        private DelegateCommand _undoCommand;

        /// <summary>
        /// Command when to undo
        /// </summary>
        public DelegateCommand UndoCommand
        {
            get => _undoCommand;
            set
            {
                _undoCommand = value;
                RaisePropertyChanged();
            }
        }


        private bool _subscribeUpdates;

        /// <summary>
        /// Whether this header will get updates from the service. 
        /// </summary>
        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Same-value assignments are dropped, so bindings see a change only when the flag
                // really flips.
                if (_subscribeUpdates == value) return;
                _subscribeUpdates = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The linked curve this band is using
        /// </summary>
        public LinkedCurve LinkedCurve { get; set; }

        /// <summary>
        /// Specific band type, to differentiate between bands
        /// </summary>
        public BandType BandType => BandType.OverridesBand;

        private CurveGroup _curveGroup;

        /// <summary>
        /// All the information for this specific curve group
        /// </summary>
        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Written from outside and notified on every set, even when unchanged.
        /// </summary>
        private bool _hasChanges;

        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                _hasChanges = value;
                RaisePropertyChanged();
            }
        }


        private bool _hasErrors;
        /// <summary/>
        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                RaisePropertyChanged();
            }
        }


        private string _errorText;
        /// <summary/>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raised on every assignment; nothing here ties it to the commands.
        /// </summary>
        private bool _isBusy;
        /// <summary/>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged();
            }
        }


        private bool _canUndoChanges;

        /// <summary>
        /// Indicates whether it is possible to undo changes for this header.
        /// </summary>
        public bool CanUndoChanges 
        { 
            get => _canUndoChanges; 
            set
            {
                _canUndoChanges = value;
                RaisePropertyChanged();
            }
        }

        #region Disposable
        /// <summary>
        /// Guards against disposing the controller twice.
        /// </summary>
        private bool _disposed;

        /// <summary/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path, with disposing false, only sets the flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                _controller?.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }

    /// <summary>
    /// Header for a Tenor Premiums band
    /// </summary>
    public sealed class TenorPremiumsBandHeader : BindableBase, IDisposable
    {
        /// <summary>
        /// Read through Details and LinkedCurve, and replaced by SetDetails without notification.
        /// </summary>
        private BandInfoDetails _details;
        /// <summary>
        /// Disposed once from Dispose; null is allowed.
        /// </summary>
        private readonly IDisposable _controller;

        public TenorPremiumsBandHeader(IDisposable controller) => _controller = controller;

        [ExcludeFromCodeCoverage]
        ~TenorPremiumsBandHeader() => Dispose(false);

        /// <summary>
        /// Null until SetDetails runs, or when the details hold no linked curve.
        /// </summary>
        public LinkedCurve LinkedCurve => Details()?.LinkedCurve;

        public void SetDetails(BandInfoDetails value) => _details = value;

        public BandInfoDetails Details() => _details;

        private DelegateCommand _undoCommand;

        /// <summary>
        /// Command when to undo
        /// </summary>
        public DelegateCommand UndoCommand
        {
            get => _undoCommand;
            set
            {
                _undoCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set from outside, like UndoCommand; CanUpdatePremiums is a separate flag that the header
        /// does not derive.
        /// </summary>
        private DelegateCommand _updatePremiumsCommand;

        public DelegateCommand UpdatePremiumsCommand
        {
            get => _updatePremiumsCommand;
            set
            {
                _updatePremiumsCommand = value;
                RaisePropertyChanged();
            }
        }


        private bool _canUpdatePremiums;

        /// <summary>
        /// Determines whether the Update button is enabled or not
        /// </summary>
        public bool CanUpdatePremiums
        {
            get => _canUpdatePremiums;
            set
            {
                _canUpdatePremiums = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Notified on every set, like HasErrors, ErrorText, IsBusy and CanUndoChanges.
        /// </summary>
        private bool _hasChanges;

        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                _hasChanges = value;
                RaisePropertyChanged();
            }
        }


        private bool _hasErrors;
        /// <summary/>
        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                RaisePropertyChanged();
            }
        }


        private string _errorText;
        /// <summary/>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                RaisePropertyChanged();
            }
        }


        private bool _subscribeUpdates;

        /// <summary>
        /// Whether this header will get updates from the service. 
        /// </summary>
        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Only a real change of value is stored and notified.
                if (_subscribeUpdates == value) return;
                _subscribeUpdates = value;
                RaisePropertyChanged();
            }
        }


        private bool _isBusy;
        /// <summary/>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        private bool _canUndoChanges;

        /// <summary>
        /// Indicates whether it is possible to undo changes for this header.
        /// </summary>
        public bool CanUndoChanges
        {
            get => _canUndoChanges;
            set
            {
                _canUndoChanges = value;
                RaisePropertyChanged();
            }
        }

        #region Disposable
        /// <summary>
        /// Makes repeated Dispose calls no-ops.
        /// </summary>
        private bool _disposed;

        /// <summary/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases the controller; the finalizer just marks the
        /// object disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                _controller?.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}
