/*
 * Contract for a partition shift toolbar with only an Update click stream and its enabled state.
 */
using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    public interface IPartitionShiftToolBarService
    {
        void Attach(EditDialogToolBarViewModel toolBar);
        IObservable<Unit> Update { get; }

        void SetCanUpdate(bool value);
    }
}
