using System.Collections.ObjectModel;
using Jalrenor.DataContracts;
using Prism.Mvvm;

namespace Jalrenor.Gui.Fx.PriceGrid.ViewModels
{
    /// <summary>
    /// View-model to represent a row in the fx price grid.
    /// </summary>
    public class FxPriceRowViewModel : BindableBase
    {
        /// <summary>
        /// The typed tenor is kept because Tenor holds only its display text.
        /// </summary>
        private readonly MonthlyTenor _monthlyTenor;
        private string _tenor;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private ObservableCollection<FxPriceCellViewModel> _priceCells;

        /// <summary>
        /// Initializes a new instance of the <see cref="FxPriceRowViewModel"/> class.
        /// </summary>
        /// <param name="tenor">The monthly tenor value.</param>
        public FxPriceRowViewModel(MonthlyTenor tenor)
        {
            _monthlyTenor = tenor;
            // Set once from ToString; a later assignment to Tenor does not change what
            // GetMonthlyTenor returns.
            Tenor = tenor.ToString();
        }

        /// <summary>
        /// Returns the monthly tenor.
        /// </summary>
        /// <returns>Monthly tenor.</returns>
        public MonthlyTenor GetMonthlyTenor()
        {
            return _monthlyTenor;
        }

        /// <summary>
        /// Tenor.
        /// </summary>
        public string Tenor
        {
            get { return _tenor; }
            set
            {
                _tenor = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Collection of FX Price Cell View Model.
        /// </summary>
        public ObservableCollection<FxPriceCellViewModel> PriceCells
        {
            get { return _priceCells; }
            set
            {
                _priceCells = value;
                RaisePropertyChanged();
            }
        }
    }
}
