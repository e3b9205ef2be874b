/*
 * A bindable pair for one curve region: a header, plus the market filter items listed under it.
 */
using Prism.Mvvm;
using System.Collections.Generic;

namespace Jalrenor.Gui.Markets.Common.ViewModels.Filter
{
    public class CurveRegionFilterItemCollection : BindableBase
    {
        #region Private fields
        private CurveRegionFilterHeader _regionHeader;
        private List<MarketsFilterItem> _items;
        #endregion

        #region Properties
        public CurveRegionFilterHeader RegionHeader
        {
            get => _regionHeader;
            set
            {
                _regionHeader = value;
                RaisePropertyChanged(nameof(RegionHeader));
            }
        }

        /// <summary>
        /// The view is notified only when the whole list is replaced. Adding or removing items in
        /// place raises nothing, because List does not notify.
        /// </summary>
        public List<MarketsFilterItem> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }
        #endregion
    }
}
