using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Jalrenor.Gui.Fx.PriceGrid.ViewModels
{
    /// <summary>
    /// View-model to represent the fx price grid view.
    /// </summary>
    public class FxPriceGridViewModel : BindableBase
    {
        /// <summary>
        /// Both collections are null until assigned. Replacing a collection raises PropertyChanged,
        /// while adds and removes are reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<FxColumnInfo> _columnInfos;
        private ObservableCollection<FxPriceRowViewModel> _fxPriceRows;
        /// <summary>
        /// IsBusy and BusyText are separate values; setting one never changes the other.
        /// </summary>
        private bool _isBusy;
        private string _busyText;

        /// <summary>
        /// Is busy.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Notifies on every set, including when the value is unchanged.
                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Busy text.
        /// </summary>
        public string BusyText
        {
            get
            {
                return _busyText;
            }
            set
            {
                _busyText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Collection of column infos.
        /// </summary>
        /// <value>The infos.</value>
        public ObservableCollection<FxColumnInfo> ColumnInfos
        {
            get { return _columnInfos; }
            set
            {
                _columnInfos = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Collection of FX Price row view model.
        /// </summary>
        public ObservableCollection<FxPriceRowViewModel> FxPriceRows
        {
            get { return _fxPriceRows; }
            set
            {
                _fxPriceRows = value;
                RaisePropertyChanged();
            }
        }
    }
}
