/*
 * Holds the bindable state of the manual price band: its column info, the commands for undoing,
 * updating and pasting overrides, and the flags and validation text that those commands and the
 * view read. Every value is pushed in from outside through the setters, and the class runs no
 * logic of its own beyond raising PropertyChanged. SubscribeUpdates, CanUpdateOverrides,
 * CanUndoChanges and ValidOverrides raise the event only on a real change; the rest raise it on
 * every assignment. Dispose releases the injected controller and the manual price column info.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid.Services;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class ManualPriceBandInfo : BindableBase, IBandInfo, ICanUndoChanges
    {
        /// <summary>
        /// May be null, because Dispose reaches it through a null-conditional call.
        /// </summary>
        private readonly IDisposable _controller;
        private CurveGroup _curveGroup;
        private ColumnInfo _manualPriceColumnInfo;
        private DelegateCommand _undoOverridesCommand;
        private ICommand _updateOverridesCommand;
        private ICommand _pasteFromClipboardCommand;
        private bool _subscribeUpdates;

        private bool _autoSave;
        private bool _canAutoSave;
        private bool _isPasteFromClipboard;
        private bool _validOverrides;
        private bool _canUpdateOverrides;
        private bool _canUndoOverrides;
        private bool _hasErrors;
        private string _validationText;
        private int _visibleIndex;
        private bool _disposed;
        

        public ManualPriceBandInfo(IDisposable controller)
        {
            _controller = controller;
            // BandType is fixed to ManualPriceBand, so BandTemplateSelector always gives this band
            // ManualPriceBandTemplate.
            BandType = BandType.ManualPriceBand;
        }

        public BandType BandType { get; }

        /// <summary>
        /// Details are stored without change notification; callers read them through Details().
        /// </summary>
        public void SetDetails(BandInfoDetails value) { _details = value; }

        public BandInfoDetails Details()
        {
            return _details;
        }

        /// <summary>
        /// Must be assigned before Dispose, which disposes it without a null check.
        /// </summary>
        public ColumnInfo ManualPriceColumnInfo
        {
            get => _manualPriceColumnInfo;
            set
            {
                _manualPriceColumnInfo = value;
                RaisePropertyChanged(nameof(ManualPriceColumnInfo));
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

        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                if (_subscribeUpdates == value)
                    return;
                _subscribeUpdates = value;
                RaisePropertyChanged(nameof(SubscribeUpdates));
            }
        }

        public bool AutoSave
        {
            get => _autoSave;
            set
            {
                _autoSave = value;
                RaisePropertyChanged(nameof(AutoSave));
            }
        }

        public bool CanAutoSave
        {
            get => _canAutoSave;
            set
            {
                _canAutoSave = value;
                RaisePropertyChanged(nameof(CanAutoSave));
            }
        }

        public bool CanUpdateOverrides
        {
            get => _canUpdateOverrides;
            set
            {
                // Equality guard: repeated assignments of the same value produce no extra
                // PropertyChanged events.
                if (_canUpdateOverrides == value)
                    return;
                _canUpdateOverrides = value;
                RaisePropertyChanged(nameof(CanUpdateOverrides));
            }
        }

        /// <summary>
        /// Backed by _canUndoOverrides, so the public name differs from the field name; search for
        /// both when tracing undo state.
        /// </summary>
        public bool CanUndoChanges
        {
            get => _canUndoOverrides;
            set
            {
                if (_canUndoOverrides == value)
                    return;
                _canUndoOverrides = value;
                RaisePropertyChanged(nameof(CanUndoChanges));
            }
        }

        public bool ValidOverrides
        {
            get => _validOverrides;
            set
            {
                if (_validOverrides == value)
                    return;
                _validOverrides = value;
                RaisePropertyChanged(nameof(ValidOverrides));
            }
        }

        /// <summary>
        /// HasErrors and ValidationText are independent fields, and setting one does not update the
        /// other.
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

        public bool IsPasteFromClipboard

        {
            get => _isPasteFromClipboard;
            set
            {
                _isPasteFromClipboard = value;
                RaisePropertyChanged(nameof(IsPasteFromClipboard));
            }
        }

        /// <summary>
        /// Stored and announced only; this class does not compute the index.
        /// </summary>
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
        /// The commands are created elsewhere and assigned here; replacing one raises
        /// PropertyChanged so bound controls pick up the new instance.
        /// </summary>
        public DelegateCommand UndoOverridesCommand

        {
            get => _undoOverridesCommand;
            set
            {
                _undoOverridesCommand = value;
                RaisePropertyChanged(nameof(UndoOverridesCommand));
            }
        }

        public ICommand UpdateOverridesCommand

        {
            get => _updateOverridesCommand;
            set
            {
                _updateOverridesCommand = value;
                RaisePropertyChanged(nameof(UpdateOverridesCommand));
            }
        }
        
        public ICommand PasteFromClipboardCommand

        {
            get => _pasteFromClipboardCommand;
            set
            {
                _pasteFromClipboardCommand = value;
                RaisePropertyChanged(nameof(PasteFromClipboardCommand));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once: _disposed turns later calls into early returns, so disposal again from
        /// ManualPriceHeaderBandInfo does nothing further.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                // The controller is released before the column info, which must be non-null at
                // this point.
                _controller?.Dispose();

                _manualPriceColumnInfo.Dispose();
            }
            _disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, and it touches no managed members.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~ManualPriceBandInfo()
        {
            Dispose(false);
        }

        private BandInfoDetails _details;
    }
}
