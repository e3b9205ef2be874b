/*
 * View model for one price grid's toolbar. It holds the filter text, four commands, flags that
 * open panels or enable commands, and the page number the grid belongs to. Every bindable setter
 * raises a change notification, even when the value is unchanged. A remove request is pushed
 * through a subject and exposed to listeners as an observable. The object passed to the
 * constructor is disposed when this view model is disposed, so this view model owns it.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels
{
    public sealed class PriceGridToolBarViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Must not be null, because Dispose(true) calls Dispose on it without a check.
        /// </summary>
        private readonly IDisposable _controller;
        /// <summary>
        /// Emits one Unit for each remove request.
        /// </summary>
        private readonly Subject<Unit> _removeDashboard = new Subject<Unit>();
        private string _marketsFilterText;
        private DelegateCommand _filterMarketsCommand;
        private DelegateCommand _priceGridSettingsCommand;
        private DelegateCommand _removeDashboardCommand;
        private DelegateCommand _cleatMarketsFilterCommand;
        private bool _showMarketsFilter;
        private bool _showPriceGridSettings;
        private bool _filterSettingsEnabled;
        private bool _removeDashboardEnabled;
        private bool _priceGridIsBusy;
        private bool _disposed;

        public PriceGridToolBarViewModel(IDisposable controller)
        {
            _controller = controller;
        }

        [ExcludeFromCodeCoverage]
        ~PriceGridToolBarViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// Used as the remove command's action. Each call reaches all current subscribers of
        /// OnRemoveDashboard, and subscribers that join later do not see earlier calls.
        /// </summary>
        public void RaiseRemoveDashboard()
        {
            _removeDashboard.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnRemoveDashboard()
        {
            // AsObservable hides the subject, so subscribers cannot push values into it
            // themselves.
            return _removeDashboard.AsObservable();
        }

        /// <summary>
        /// Plain property with no notification; MarketsToolBarController compares it with the
        /// current page to pick the selected toolbar.
        /// </summary>
        public int PageNumber { get; set; }

        public string MarketsFilterText
        {
            get { return _marketsFilterText; }
            set
            {
                _marketsFilterText = value;
                RaisePropertyChanged();
            }
        }

        public DelegateCommand FilterMarketsCommand
        {
            get { return _filterMarketsCommand; }
            set
            {
                _filterMarketsCommand = value;
                RaisePropertyChanged();
            }
        }

        public DelegateCommand PriceGridSettingsCommand
        {
            get { return _priceGridSettingsCommand; }
            set
            {
                _priceGridSettingsCommand = value;
                RaisePropertyChanged();
            }
        }

        public DelegateCommand RemoveDashboardCommand
        {
            get { return _removeDashboardCommand; }
            set
            {
                _removeDashboardCommand = value;
                RaisePropertyChanged();
            }
        }

        public DelegateCommand ClearMarketsFilterCommand
        {
            get { return _cleatMarketsFilterCommand; }
            set
            {
                _cleatMarketsFilterCommand = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowMarketsFilter
        {
            get { return _showMarketsFilter; }
            set
            {
                _showMarketsFilter = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowPriceGridSettings
        {
            get { return _showPriceGridSettings; }
            set
            {
                _showPriceGridSettings = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set by the controller from the busy and filter flags, and used as the can-execute check
        /// of both the filter command and the settings command.
        /// </summary>
        public bool FilterSettingsEnabled
        {
            get { return _filterSettingsEnabled; }
            set
            {
                _filterSettingsEnabled = value;
                RaisePropertyChanged();
            }
        }

        public bool RemoveDashboardEnabled
        {
            get { return _removeDashboardEnabled; }
            set
            {
                _removeDashboardEnabled = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The controller watches this property, and a change makes it recompute all three command
        /// states.
        /// </summary>
        public bool PriceGridIsBusy
        {
            get { return _priceGridIsBusy; }
            set
            {
                _priceGridIsBusy = value;
                RaisePropertyChanged();
            }
        }
        #region IDisposable Support
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Finalization is suppressed first; Dispose(true) then disposes the controller once,
            // guarded by _disposed.
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                // When this is the PriceGridToolBarController that created the view model, this
                // ends its settings and property-change subscriptions.
                _controller.Dispose();
            }

            _disposed = true;
        }
        #endregion

    }
}
