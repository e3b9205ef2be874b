/*
 * A bindable view model for one curve group in the filter tree. It holds the group, a header text
 * and the region filter collections that CurveGroupRegionCollectionBuilder fills in. Every setter
 * raises a change notification, even when the value has not changed.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace Jalrenor.Gui.Markets.Common.ViewModels.Filter
{
    public class CurveGroupRegionCollection : BindableBase, IDataSourceItem
    {
        #region Fields
        private CurveGroup _curveGroup;
        private string     _groupHeader;
        private List<CurveRegionFilterItemCollection> _curveRegionFilters;
        #endregion

        #region Constructor
        public CurveGroupRegionCollection(CurveGroup curveGroup)
        {
            // A null group throws ArgumentNullException here, before the group's Name is read.
            ArgumentNullException.ThrowIfNull(curveGroup, nameof(curveGroup));

            CurveGroup  = curveGroup;
            // The header is taken from the group's name only once. Setting CurveGroup later does
            // not update it.
            GroupHeader = curveGroup.Name;
        }
        #endregion

        #region Properties
        public string GroupHeader
        {
            get => _groupHeader;
            set
            {
                _groupHeader = value;
                RaisePropertyChanged(nameof(GroupHeader));
            }
        }

        /// <summary>
        /// Raises a notification only when the list is replaced. Changing the list in place does
        /// not.
        /// </summary>
        public List<CurveRegionFilterItemCollection> CurveRegionFilters
        {
            get => _curveRegionFilters;
            set
            {
                _curveRegionFilters = value;
                RaisePropertyChanged(nameof(CurveRegionFilters));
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
        #endregion

        /// <summary>
        /// Only suppresses finalization and releases nothing.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
