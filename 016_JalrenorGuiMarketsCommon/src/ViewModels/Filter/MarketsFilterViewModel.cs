/*
 * Bindable state for the markets filter dialog. It holds the toolbar, the curve group tree, the
 * apply and cancel commands, and a flag that decides whether the dialog is shown. Each setter
 * raises a change notification on every assignment, with no equality check, so setting the same
 * value again still refreshes bindings.
 */
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace Jalrenor.Gui.Markets.Common.ViewModels.Filter
{
    public class MarketsFilterViewModel : BindableBase
    {
        #region Private fields
        private PriceGridToolBarViewModel _toolBar;
        /// <summary>
        /// Read-only wrapper: the view sees adds and removes made to the backing collection, but
        /// cannot change it.
        /// </summary>
        private ReadOnlyObservableCollection<CurveGroupRegionCollection> _curveGroupRegions;
        private DelegateCommand _applyFilterChangesCommand;
        private DelegateCommand _cancelColumnFilterChangesCommand;
        private bool _showDialog;
        #endregion

        #region Properties
        public PriceGridToolBarViewModel ToolBar
        {
            get => _toolBar;
            set
            {
                _toolBar = value;
                RaisePropertyChanged(nameof(ToolBar));
            }
        }

        /// <summary>
        /// Starts null. The commands are assigned from outside, and the notification lets bindings
        /// pick up the new instance.
        /// </summary>
        public DelegateCommand ApplyFilterChangesCommand
        {
            get => _applyFilterChangesCommand;
            set
            {
                _applyFilterChangesCommand = value;
                RaisePropertyChanged(nameof(ApplyFilterChangesCommand));
            }
        }

        public DelegateCommand CancelColumnFilterChangesCommand
        {
            get => _cancelColumnFilterChangesCommand;
            set
            {
                _cancelColumnFilterChangesCommand = value;
                RaisePropertyChanged(nameof(CancelColumnFilterChangesCommand));
            }
        }

        public ReadOnlyObservableCollection<CurveGroupRegionCollection> CurveGroupRegions
        {
            get => _curveGroupRegions;
            set
            {
                _curveGroupRegions = value;
                RaisePropertyChanged(nameof(CurveGroupRegions));
            }
        }

        /// <summary>
        /// Setting this to true or false shows or hides the dialog through binding.
        /// </summary>
        public bool ShowDialog
        {
            get => _showDialog;
            set
            {
                _showDialog = value;
                RaisePropertyChanged(nameof(ShowDialog));
            }
        }
        #endregion
    }
}
