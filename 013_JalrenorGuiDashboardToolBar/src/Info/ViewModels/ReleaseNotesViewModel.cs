/*
 * Holds the bindable state for a release-notes panel: whether it is shown, the address to display
 * and a version text. Each setter raises a change notification so a bound view updates.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.ViewModels
{
    public class ReleaseNotesViewModel : BindableBase
    {
        /// <summary>
        /// The setter is public, so the command is supplied from outside this class before a view
        /// can invoke it.
        /// </summary>
        public DelegateCommand CloseInfoCommand { get; set; }

        private bool _showInfo;

        public bool ShowInfo
        {
            get { return _showInfo; }
            set
            {
                _showInfo = value;
                // Notifies on every set, even when the value has not changed.
                RaisePropertyChanged();
            }
        }

        private Uri _displayUri;
        public Uri DisplayUri
        {
            get { return _displayUri; }
            set
            {
                _displayUri = value;
                RaisePropertyChanged();
            }
        }

        private string _displayVersion;
        public string DisplayVersion
        {
            get { return _displayVersion; }
            set
            {
                _displayVersion = value;
                RaisePropertyChanged();
            }
        }
    }
}
