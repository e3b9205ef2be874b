/*
 * Bindable state for the markets toolbar: the per-page price-grid toolbars, the one currently
 * selected, and whether the toolbar is visible.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels
{
    public class MarketsToolBarViewModel : BindableBase
    {
        private PriceGridToolBarViewModel _selectedToolBar;
        private bool _showToolBar;

        /// <summary>
        /// This plain auto-property raises no change notification, so replacing the list does not
        /// update bindings.
        /// </summary>
        public List<PriceGridToolBarViewModel> PriceGridToolBars { get; set; }

        public PriceGridToolBarViewModel SelectedToolBar
        {
            get { return _selectedToolBar; }
            set
            {
                _selectedToolBar = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowToolBar
        {
            get { return _showToolBar; }
            set
            {
                _showToolBar = value;
                RaisePropertyChanged();
            }
        }
    }
}
