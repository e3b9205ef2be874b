/*
 * Links an FX curve editor's edit-dialog toolbar to its owner: Attach gives it Update and Undo
 * commands that emit on private subjects, observed through read-only wrappers. Each setter stores
 * the flag that its command's CanExecute reads, then asks for a re-query.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public sealed class FxCurveEditorToolBarService : IFxCurveEditorToolBarService
{
    private readonly Subject<Unit> _update = new();
    private readonly Subject<Unit> _undo = new();

    private EditDialogToolBarViewModel _toolBar;
    private bool _canUpdate;
    private bool _canUndoChanges;

    public void Attach(EditDialogToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
        _toolBar.UndoCommand = new DelegateCommand(() => _undo.OnNext(Unit.Default), () => _canUndoChanges);
    }

    public IObservable<Unit> Update => _update.AsObservable();

    public IObservable<Unit> UndoChanges => _undo.AsObservable();

    public void SetCanUpdate(bool value)
    {
        _canUpdate = value;

        // Only _toolBar is null-checked: before Attach the flag is just stored, and after Attach
        // the command is expected to be present.
        _toolBar?.UpdateCommand.RaiseCanExecuteChanged();
    }

    public void SetCanUndoChanges(bool value)
    {
        _canUndoChanges = value;

        _toolBar?.UndoCommand.RaiseCanExecuteChanged();
    }
}
