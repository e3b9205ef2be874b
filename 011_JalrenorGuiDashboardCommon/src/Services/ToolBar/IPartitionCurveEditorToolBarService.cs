/*
 * Contract for a partition curve editor toolbar: attach an edit dialog toolbar view model, observe
 * Update and Undo clicks, and enable them.
 */
using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    public interface IPartitionCurveEditorToolBarService
    {
        void Attach(EditDialogToolBarViewModel toolBar);
        IObservable<Unit> Update { get; }
        IObservable<Unit> Undo { get; }

        void SetCanUpdate(bool value);
        void SetCanUndo(bool value);
    }
}
