/*
 * Holds the bindable state of the whole curve settings screen: the busy indicator, the curve
 * group, publisher and curve source filter lists with their filter text, the publisher rows,
 * change and permission flags, and the publish-all and trade-all popups. Commands are public
 * settable properties that stay null until something outside assigns them. Most setters raise
 * PropertyChanged on every assignment; AllCurveGroupsSelected and SelectedCurveSourceItem return
 * early when the value is unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Mvvm;
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.CurveSettings.ViewModels
{
    public sealed class CurveSettingsViewModel : BindableBase, ICurveGroupSelector
    {
        private bool _isBusy;
        private string _busyText;
        private ReadOnlyObservableCollection<CurvePublisherViewModel> _curvePublishers;
        private IList<SelectableCurveGroupItem> _curveGroups;
        private IList<CurveSourceItem> _curveSources;
        private ObservableCollection<ISelectableUserItem> _publishers;
        private bool _hasChanges;
        private bool _canEditFilter;
        private bool _showPublishAllPopup;
        private bool _showTradeAllPopup;
        private string _curveGroupFilterText;
        private string _publisherFilterText;
        private string _curveSourceFilterText;
        /// <summary>
        /// Three states: true, false or null.
        /// </summary>
        private bool? _allICurveGroupsSelected;
        private string _searchText;
        private bool _canSeeIsVisible;
        private CurveSourceItem _selectedCurveSourceItem;
        
        /// <summary>
        /// None of the commands is created here; binding to one before it is assigned gives the
        /// view a null command.
        /// </summary>
        public DelegateCommand InitializeCommand { get; set; }
        public DelegateCommand PublishAllCommand { get; set; }
        public DelegateCommand PublishNoneCommand { get; set; }
        public DelegateCommand TradeAllCommand { get; set; }
        public DelegateCommand TradeNoneCommand { get; set; }

        /// <summary>
        /// The guard compares nullable bools: null to null is skipped, while null to false or to
        /// true is a real change and raises.
        /// </summary>
        public bool? AllCurveGroupsSelected
        {
            get => _allICurveGroupsSelected;
            set
            {
                if (_allICurveGroupsSelected == value) return;
                
                _allICurveGroupsSelected = value;
                RaisePropertyChanged(nameof(AllCurveGroupsSelected));
            }
        }

        public bool IsBusy 
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public string BusyText
        {
            get => _busyText;
            set
            {
                _busyText = value;
                RaisePropertyChanged(nameof(BusyText));
            }
        }

        /// <summary>
        /// Only assigning a new list is announced; this class raises nothing for changes made
        /// inside the list.
        /// </summary>
        public IList<SelectableCurveGroupItem> CurveGroups
        {
            get => _curveGroups;
            set
            {
                _curveGroups = value;
                RaisePropertyChanged(nameof(CurveGroups));
            }
        }

        /// <summary>
        /// An ObservableCollection, so additions and removals reach the view without replacing the
        /// property; replacing the collection itself raises PropertyChanged.
        /// </summary>
        public ObservableCollection<ISelectableUserItem> Publishers
        {
            get => _publishers;
            set
            {
                _publishers = value;
                RaisePropertyChanged(nameof(Publishers));
            }
        }

        /// <summary>
        /// Read-only to the view; replacing the whole collection raises PropertyChanged, while
        /// changes inside it are reported by the collection itself.
        /// </summary>
        public ReadOnlyObservableCollection<CurvePublisherViewModel> CurvePublishers
        {
            get => _curvePublishers;
            set
            {
                _curvePublishers = value;
                RaisePropertyChanged(nameof(CurvePublishers));
            }
        }

        public DelegateCommand ShowPublishAllPopupCommand { get; set; }
        public DelegateCommand ShowTradeAllPopupCommand { get; set; }

        /// <summary>
        /// Setting true or false always raises, even when the popup is already in that state.
        /// </summary>
        public bool ShowPublishAllPopup
        {
            get => _showPublishAllPopup;

            set
            {
                _showPublishAllPopup = value;
                RaisePropertyChanged(nameof(ShowPublishAllPopup));
            }
        }

        public bool ShowTradeAllPopup
        {
            get => _showTradeAllPopup;

            set
            {
                _showTradeAllPopup = value;
                RaisePropertyChanged(nameof(ShowTradeAllPopup));
            }
        }

        public string CurveGroupFilterText
        {
            get => _curveGroupFilterText;
            set
            {
                _curveGroupFilterText = value;
                RaisePropertyChanged(nameof(CurveGroupFilterText));
            }
        }

        public string PublisherFilterText
        {
            get => _publisherFilterText;
            set
            {
                _publisherFilterText = value;
                RaisePropertyChanged(nameof(PublisherFilterText));
            }
        }

        public string CurveSourceFilterText
        {
            get => _curveSourceFilterText;
            set
            {
                _curveSourceFilterText = value;
                RaisePropertyChanged(nameof(CurveSourceFilterText));
            }
        }

        /// <summary>
        /// Stored as given; it is not derived from the rows in CurvePublishers, so it has to be
        /// kept in step from outside.
        /// </summary>
        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                _hasChanges = value;
                RaisePropertyChanged(nameof(HasChanges));
            }
        }

        public bool CanEditFilter
        {
            get => _canEditFilter;
            set
            {
                _canEditFilter = value;
                RaisePropertyChanged(nameof(CanEditFilter));
            }
        }

        public bool CanSeeIsVisible
        {
            get => _canSeeIsVisible;
            set
            {
                _canSeeIsVisible = value;
                RaisePropertyChanged(nameof(CanSeeIsVisible));
            }
        }

        /// <summary>
        /// Only stored and announced; this class does no filtering with it.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
            }
        }    
        /// <summary>
        /// Assigning a new list raises PropertyChanged; this class raises nothing for changes made
        /// inside the list.
        /// </summary>
        public IList<CurveSourceItem> CurveSourceItems
        {
            get => _curveSources;
            set
            {
                _curveSources = value;
                RaisePropertyChanged(nameof(CurveSourceItems));
            }
        }

        /// <summary>
        /// Reference comparison: CurveSourceItem does not override equality, so a new item wrapping
        /// the same CurveSource still counts as a change and raises.
        /// </summary>
        public CurveSourceItem SelectedCurveSourceItem
        {
            get => _selectedCurveSourceItem;
            set
            {
                if (_selectedCurveSourceItem == value) return;
                _selectedCurveSourceItem = value;

                RaisePropertyChanged(nameof(SelectedCurveSourceItem));
            }
        }

    }
}
