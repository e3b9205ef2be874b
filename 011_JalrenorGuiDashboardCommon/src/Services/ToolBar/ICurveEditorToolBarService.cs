using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// Adds Cancel Draft to update/undo. SetShowCancelButton decides whether the button appears,
    /// and SetCanCancelDraft only whether it can be clicked.
    /// </summary>
    public interface ICurveEditorToolBarService
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(CurveEditorToolBarViewModel toolBar);

        /// <summary>
        /// The Update button clicked.
        /// </summary>
        IObservable<Unit> Update { get; }

        /// <summary>
        /// The Undo button clicked.
        /// </summary>
        IObservable<Unit> UndoChanges { get; }

        /// <summary>
        /// Occurs when Cancel Draft button clicked.
        /// </summary>
        IObservable<Unit> CancelDraft { get; }

        /// <summary>
        /// Set the update button state.
        /// </summary>
        void SetCanUpdate(bool value);

        /// <summary>
        /// Set the undo button state.
        /// </summary>
        void SetCanUndoChanges(bool value);

        /// <summary>
        /// Set the cancel draft button state.
        /// </summary>
        void SetCanCancelDraft(bool value);

        /// <summary>
        /// When to show the Cancel Draft button.
        /// </summary>
        void SetShowCancelButton(bool value);
    }
}
