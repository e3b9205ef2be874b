/*
 * Holds the bindable settings for the grid's display dialog: a toolbar reference, a close command,
 * a dialog visibility flag, price-direction display, a header alignment with its list of choices,
 * and an optional column width. It only stores these values; nothing here applies or validates
 * them.
 */
using System.Collections.Generic;
using System.Windows;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Display
{
    public class GridDisplaySettingsViewModel : BindableBase
    {
        private PriceGridToolBarViewModel _toolBar;
        private DelegateCommand _closeDialogCommand;
        private bool _showDialog;
        private bool _displayPriceDirection;
        private IList<HorizontalAlignment> _headerAlignments;
        private HorizontalAlignment _headerAlignment;
        private int? _columnWidth;

        public PriceGridToolBarViewModel ToolBar
        {
            get => _toolBar;
            set
            {
                _toolBar = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raises PropertyChanged when replaced, so a command assigned after binding still reaches
        /// the view.
        /// </summary>
        public DelegateCommand CloseDialogCommand
        {
            get => _closeDialogCommand;
            set
            {
                _closeDialogCommand = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowDialog
        {
            get => _showDialog;
            set
            {
                // This guard means repeating the current visibility raises nothing, unlike the
                // other setters here, which notify on every assignment.
                if (_showDialog == value) return;
                _showDialog = value;
                RaisePropertyChanged();
            }
        }

        public bool DisplayPriceDirection
        {
            get => _displayPriceDirection;
            set
            {
                _displayPriceDirection = value;
                RaisePropertyChanged();
            }
        }

        public IList<HorizontalAlignment> HeaderAlignments
        {
            get => _headerAlignments;
            set
            {
                _headerAlignments = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Nothing checks that the chosen alignment is one of HeaderAlignments, because the two are
        /// set independently.
        /// </summary>
        public HorizontalAlignment HeaderAlignment
        {
            get => _headerAlignment;
            set
            {
                _headerAlignment = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null means no width has been chosen, and any integer is stored as given.
        /// </summary>
        public int? ColumnWidth
        {
            get => _columnWidth;
            set
            {
                _columnWidth = value;
                RaisePropertyChanged();
            }
        }
    }
}
