using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// Shared Update/Undo toolbar with validation messages. It is IDisposable, unlike several
    /// sibling services, so whoever owns an instance must dispose it.
    /// </summary>
    public interface IAdminUpdateToolBarServiceBase : System.IDisposable
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(AdminUpdateToolBarViewModel toolBar);

        /// <summary>
        /// The Update button clicked.
        /// </summary>
        IObservable<Unit> Update { get; }

        /// <summary>
        /// The Undo button clicked.
        /// </summary>
        IObservable<Unit> Undo { get; }

        /// <summary>
        /// Set the update button state.
        /// </summary>
        void SetCanUpdate(bool value);


        /// <summary>
        /// Set the undo button state.
        /// </summary>
        void SetCanUndo(bool value);

        /// <summary>
        /// Set a single validation error.
        /// </summary>
        void SetValidationError(string error);

        /// <summary>
        /// Set multiple validation errors.
        /// </summary>
        void SetValidationErrors(IList<string> errors);

        /// <summary>
        /// Clears any validation errors.
        /// </summary>
        void ClearValidation();
    }
}
