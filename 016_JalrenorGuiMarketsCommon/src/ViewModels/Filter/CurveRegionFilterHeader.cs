/*
 * A bindable header for one curve region in the filter tree. It holds the region, a display name
 * and a nullable selection state, plus a separate copy of the original selection.
 */
using Jalrenor.DataContracts.Curve;
using Prism.Mvvm;

namespace Jalrenor.Gui.Markets.Common.ViewModels.Filter
{
    public class CurveRegionFilterHeader : BindableBase
    {
        #region Fields
        private CurveRegion _region;
        /// <summary>
        /// Nullable, so the selection can hold a third state apart from true and false. It starts
        /// as null.
        /// </summary>
        private bool?       _isSelected;
        private bool? _originalIsSelected;
        private string      _regionName;
        #endregion

        #region Constructor
        public CurveRegionFilterHeader(CurveRegion curveRegion)
        {
            Region     = curveRegion;
            // The display name is the region's ToString, set once. Changing Region later does not
            // update it.
            RegionName = curveRegion.ToString();
        }
        #endregion

        #region Properties
        public bool? IsSelected
        {
            get => _isSelected;
            set
            {
                // Returns early so an unchanged value raises no notification. The other setters
                // here notify on every assignment.
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;

                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public bool? OriginalIsSelected
        {  
            get => _originalIsSelected;
            set
            {
                // Notifies on every assignment, even when the value is the same.
                _originalIsSelected = value;
                RaisePropertyChanged(nameof(OriginalIsSelected));
            }
        }

        public CurveRegion Region
        {
            get => _region;
            set
            {
                _region = value;
                RaisePropertyChanged(nameof(Region));
            }
        }
        
        public string RegionName
        {
            get => _regionName;
            set
            {
                _regionName = value;
                RaisePropertyChanged(nameof(RegionName));
            }
        }
        #endregion
    }
}
