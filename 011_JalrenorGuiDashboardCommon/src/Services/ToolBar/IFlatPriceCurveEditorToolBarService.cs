/*
 * Contract for a flat price curve editor toolbar: attach its view model, observe Update and Undo
 * clicks, and enable either button.
 */
using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    public interface IFlatPriceCurveEditorToolBarService
    {
        void Attach(EditDialogToolBarViewModel toolBar);
        IObservable<Unit> Update { get; }
        IObservable<Unit> Undo { get; }

        void SetCanUpdate(bool value);
        void SetCanUndo(bool value);
    }
}
