/*
 * Bindable summary of overall system status: an overall status and its text, one row view model
 * per monitored component, and lists of status and validation actions with matching Has flags.
 * Every setter stores its value and raises PropertyChanged unconditionally. The Has flags are
 * stored, not computed, so they match the lists only when the caller sets both, and HasActions is
 * not derived from the other two. ShowDetailsCommand has no change notification, so a command
 * assigned after binding is not seen by the view.
 */
using System.Collections.Generic;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class JalrenorSystemStatusViewModel : BindableBase
    {
        /// <summary>
        /// SummaryStatus and SummaryStatusText are set separately; nothing here produces the text
        /// from the status.
        /// </summary>
        private JalrenorSystemStatus _summaryStatus;
        private string _summaryStatusText;
        private SystemStatusRowViewModel _jalrenorGuiSystemStatus;
        private SystemStatusRowViewModel _priceFeedDsxStatus;
        private SystemStatusRowViewModel _chatScraperStatus;
        private IList<string> _statusActions;
        private IList<string> _validationActions;
        private bool _hasStatusActions;
        private bool _hasValidationActions;
        private bool _hasActions;
        private bool _showDetails;

        public DelegateCommand ShowDetailsCommand { get; set; }

        public JalrenorSystemStatus SummaryStatus
        {
            get => _summaryStatus;
            set
            {
                _summaryStatus = value;
                RaisePropertyChanged(nameof(SummaryStatus));
            }
        }

        public string SummaryStatusText
        {
            get => _summaryStatusText;
            set
            {
                _summaryStatusText = value;
                RaisePropertyChanged(nameof(SummaryStatusText));
            }
        }

        /// <summary>
        /// Each row setter replaces the whole row object; changes inside a row are announced by the
        /// row itself, not by this class.
        /// </summary>
        public SystemStatusRowViewModel JalrenorGuiSystemStatus
        {
            get => _jalrenorGuiSystemStatus;
            set
            {
                _jalrenorGuiSystemStatus = value;
                RaisePropertyChanged(nameof(JalrenorGuiSystemStatus));
            }
        }

        public SystemStatusRowViewModel PriceFeedDsxStatus
        {
            get => _priceFeedDsxStatus;
            set
            {
                _priceFeedDsxStatus = value;
                RaisePropertyChanged(nameof(PriceFeedDsxStatus));
            }
        }

        public SystemStatusRowViewModel ChatScraperStatus
        {
            get => _chatScraperStatus;
            set
            {
                _chatScraperStatus = value;
                RaisePropertyChanged(nameof(ChatScraperStatus));
            }
        }

        /// <summary>
        /// The list reference is what notifies: adding items to the same IList raises nothing here,
        /// so a change is seen only when a new list is assigned, unless the list itself raises
        /// collection change events.
        /// </summary>
        public IList<string> StatusActions
        {
            get => _statusActions;
            set
            {
                _statusActions = value;
                RaisePropertyChanged(nameof(StatusActions));
            }
        }

        public IList<string> ValidationActions
        {
            get => _validationActions;
            set
            {
                _validationActions = value;
                RaisePropertyChanged(nameof(ValidationActions));
            }
        }

        public bool HasStatusActions
        {
            get => _hasStatusActions;
            set
            {
                _hasStatusActions = value;
                RaisePropertyChanged(nameof(HasStatusActions));
            }
        }

        public bool HasValidationActions
        {
            get => _hasValidationActions;
            set
            {
                _hasValidationActions = value;
                RaisePropertyChanged(nameof(HasValidationActions));
            }
        }

        public bool HasActions
        {
            get => _hasActions;
            set
            {
                _hasActions = value;
                RaisePropertyChanged(nameof(HasActions));
            }
        }

        public bool ShowDetails
        {
            get => _showDetails;
            set
            {
                _showDetails = value;
                RaisePropertyChanged(nameof(ShowDetails));
            }
        }
    }
}
