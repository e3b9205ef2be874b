/*
 * Disposable contract for a publication controls toolbar: attach an edit dialog toolbar view
 * model, report pending changes, and observe undo and update requests.
 */
using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    public interface IPublicationControlsToolBarService : System.IDisposable
    {
        void Attach(EditDialogToolBarViewModel toolBar);
        void SetHasChanges(bool hasChanges);
        IObservable<Unit> UndoPublicationControlChanges { get; }
        IObservable<Unit> UpdatePublicationControlChanges { get; }
    }
}
