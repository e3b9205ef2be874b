/*
 * Contract for a product editor toolbar: attach an edit dialog toolbar view model, observe Update
 * and UndoChanges clicks, and enable either.
 */
using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    public interface IProductEditorToolBarService
    {
        void Attach(EditDialogToolBarViewModel toolBar);
        IObservable<Unit> Update { get; }
        IObservable<Unit> UndoChanges { get; }

        void SetCanUpdate(bool value);
        void SetCanUndoChanges(bool value);
    }
}
