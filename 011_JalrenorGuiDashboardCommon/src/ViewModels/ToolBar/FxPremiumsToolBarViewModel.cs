/*
 * Bindable state for a premiums toolbar: a visibility flag and an update command, both raising
 * PropertyChanged on every set. The class is marked to be left out of code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    [ExcludeFromCodeCoverage]
    public class FxPremiumsToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private DelegateCommand _updateCommand;

        public bool ShowToolBar
        {
            get => _showToolBar;
            set
            {
                _showToolBar = value;
                RaisePropertyChanged(nameof(ShowToolBar));
            }
        }

        /// <summary>
        /// Starts null until assigned.
        /// </summary>
        public DelegateCommand UpdateCommand
        {
            get => _updateCommand;
            set
            {
                _updateCommand = value;
                RaisePropertyChanged(nameof(UpdateCommand));
            }
        }
    }
}
