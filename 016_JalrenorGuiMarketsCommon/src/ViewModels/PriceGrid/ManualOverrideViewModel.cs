/*
 * Bindable state for one manual-override price cell: the edited mid price, anchor, selection,
 * chat-price options, busy state, validity and error text, plus a ManualOverride model kept
 * alongside. It owns a controller passed in at construction. The controller is disposed once when
 * Dispose is called, and not at all when the finalizer runs. Most setters skip notification for an
 * unchanged value; IsAnchor, ToolTip, Precision, Error and IsExternallySourced notify on every
 * assignment.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;
using Prism.Mvvm;

namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid
{
    /// <summary>
    /// Provides Price Cell view model for the manual overrides.
    /// </summary>
    /// <seealso cref="Prism.Mvvm.BindableBase" />
    public sealed class ManualOverrideViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Disposed by this view model's Dispose; the finalizer path leaves it untouched.
        /// </summary>
        private readonly IDisposable _controller;
        /// <summary>
        /// Created once per view model. Model returns this same instance so callers can update it
        /// in place.
        /// </summary>
        private readonly ManualOverride _manualOverride = new ManualOverride();

        private decimal? _midPrice;
        private bool _isAnchor;
        private bool _isSelected;
        private string _toolTip;
        private bool _hasManualChange;
        private bool _curveOverridesChanged;
        private int _precision;
        private bool _showChatPriceSelection;
        private bool _useChatPrice;
        private bool _canUseChatPrice;
        private bool _useChatPriceEnabled;
        private bool _isExternallySourced;
        private bool _isBusy;
        private string _error;
        private bool _isValid;
        /// <summary>
        /// Set after the first disposal, so repeated Dispose calls do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The controller must be non-null, because Dispose(true) calls it without a null check.
        /// </summary>
        public ManualOverrideViewModel(IDisposable controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization. It passes
        /// false so the controller, a managed object that may already have been finalized, is not
        /// touched.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~ManualOverrideViewModel()
        {
            Dispose(false);
        }

        public ManualOverride Model() => _manualOverride;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged();
            }
        }

        public decimal? MidPrice
        {
            get => _midPrice;
            set
            {
                // Nullable equality compares by value: null == null and 2.50m == 2.5m both return
                // early without notifying.
                if(_midPrice == value)
                {
                    return;
                }

                _midPrice = value;
                RaisePropertyChanged();
            }
        }

        public bool CurveOverridesChanged
        {
            get => _curveOverridesChanged;
            set
            {
                if (_curveOverridesChanged == value)
                {
                    return;
                }

                _curveOverridesChanged = value;
                RaisePropertyChanged();
            }
        }

        public bool HasManualChange
        {
            get => _hasManualChange;
            set
            {
                if (_hasManualChange == value)
                {
                    return;
                }

                _hasManualChange = value;
                RaisePropertyChanged();
            }
        }

        public bool IsAnchor
        {
            get => _isAnchor;
            set
            {
                // There is no equality check, so setting the same anchor state still raises
                // PropertyChanged.
                _isAnchor = value;
                RaisePropertyChanged();
            }
        }

        public string ToolTip
        {
            get => _toolTip;
            set
            {
                _toolTip = value;
                RaisePropertyChanged();
            }
        }

        public int Precision
        {
            get => _precision;
            set
            {
                _precision = value;
                RaisePropertyChanged();
            }
        }

        public bool UseChatPrice
        {
            get => _useChatPrice;
            set
            {
                if (_useChatPrice == value)
                {
                    return;
                }

                _useChatPrice = value;
                RaisePropertyChanged();
            }
        }

        public bool CanUseChatPrice
        {
            get => _canUseChatPrice;
            set
            {
                if (_canUseChatPrice == value)
                {
                    return;
                }

                _canUseChatPrice = value;
                RaisePropertyChanged();
            }
        }

        public bool UseChatPriceEnabled
        {
            get => _useChatPriceEnabled;
            set
            {
                if (_useChatPriceEnabled == value)
                {
                    return;
                }

                _useChatPriceEnabled = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowChatPriceSelection
        {
            get => _showChatPriceSelection;
            set
            {
                if (_showChatPriceSelection == value)
                {
                    return;
                }

                _showChatPriceSelection = value;
                RaisePropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid == value)
                {
                    return;
                }

                _isValid = value;
                RaisePropertyChanged();
            }
        }

        public string Error
        {
            get => _error;
            set
            {
                // Error text notifies on every set, so assigning the same message again still
                // refreshes bindings.
                _error = value;
                RaisePropertyChanged();
            }
        }

        public bool IsExternallySourced
        {
            get => _isExternallySourced;
            set
            {
                _isExternallySourced = value;
                RaisePropertyChanged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after the managed cleanup has run, so the finalizer
            // never runs it again.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Only an explicit Dispose releases the controller; when called from the finalizer,
            // disposing is false.
            if (disposing)
            {
                _controller.Dispose();
            }

            // The flag is set after the cleanup, so if the controller's Dispose throws, this
            // instance stays undisposed and a later call tries again.
            _disposed = true;
        }
    }
}
