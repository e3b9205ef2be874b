using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// Update/undo toolbar whose undo is named UndoChanges. SetToolBarEnabled covers the whole
    /// toolbar, not just one button.
    /// </summary>
    public interface ICurveApprovalsToolBarService
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(CurveApprovalsToolBarViewModel toolBar);

        /// <summary>
        /// The Update button clicked.
        /// </summary>
        IObservable<Unit> Update { get; }

        /// <summary>
        /// The Undo button clicked.
        /// </summary>
        IObservable<Unit> UndoChanges { get; }

        /// <summary>
        /// Set the update button state.
        /// </summary>
        void SetCanUpdate(bool value);


        /// <summary>
        /// Set the undo button state.
        /// </summary>
        void SetCanUndoChanges(bool value);

        /// <summary>
        /// Set whether the toolbar is enabled.
        /// </summary>
        void SetToolBarEnabled(bool value);
    }
}
