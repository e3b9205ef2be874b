using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// Single update button. Members carry a User suffix, so they do not match the generic Update
    /// and SetCanUpdate names.
    /// </summary>
    public interface IUserAdminToolBarService
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(UserAdminToolBarViewModel toolBar);

        /// <summary>
        /// The Update button clicked.
        /// </summary>
        IObservable<Unit> UpdateUser { get; }

        /// <summary>
        /// Set the update button state.
        /// </summary>
        void SetCanUpdateUser(bool value);
    }
}
