/*
 * Connects an edit dialog's toolbar buttons to observers. Attach installs Update and Undo commands
 * on the view model; each command pushes a signal into a subject, and callers read those signals
 * through the Update and UndoChanges observables. Enablement is held in two flags, and each setter
 * writes its flag before telling the toolbar to re-query CanExecute.
 */
using System.Reactive;

using System.Reactive.Linq;
using System.Reactive.Subjects;

using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

/// <inheritdoc/>
public sealed class ProductEditorToolBarService : IProductEditorToolBarService
{
    private readonly Subject<Unit> _update = new ();
    private readonly Subject<Unit> _undo = new ();

    private EditDialogToolBarViewModel _toolBar;
    private bool _canUpdate;
    private bool _canUndoChanges;

    /// <inheritdoc/>
    public void Attach(EditDialogToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        // The CanExecute closures read the fields each time they are queried, so a setter called
        // before Attach stores its flag and the command created here picks it up.
        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
        _toolBar.UndoCommand = new DelegateCommand(() => _undo.OnNext(Unit.Default), () => _canUndoChanges);
    }

    /// <inheritdoc/>
    public IObservable<Unit> Update => _update.AsObservable();

    /// <inheritdoc/>
    public IObservable<Unit> UndoChanges => _undo.AsObservable();

    /// <inheritdoc/>
    public void SetCanUpdate(bool value)
    {
        _canUpdate = value;
        _toolBar?.UpdateCommand.RaiseCanExecuteChanged();
    }

    /// <inheritdoc/>
    public void SetCanUndoChanges(bool value)
    {
        _canUndoChanges = value;
        _toolBar?.UndoCommand.RaiseCanExecuteChanged();
    }
}
