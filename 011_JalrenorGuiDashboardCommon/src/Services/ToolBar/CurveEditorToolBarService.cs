/*
 * Drives a curve-editor toolbar: Attach installs Update, Undo and CancelDraft commands that emit
 * on private subjects exposed as read-only observables. Each command is gated by a flag that its
 * setter stores before asking the command to re-query CanExecute. The formula and manual curve
 * editor services inherit all of this.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class CurveEditorToolBarService : ICurveEditorToolBarService
{
    private readonly Subject<Unit> _update = new();
    private readonly Subject<Unit> _undo = new();
    private readonly Subject<Unit> _cancel = new();

    private CurveEditorToolBarViewModel _toolBar;
    private bool _canUpdate;
    private bool _canUndoChanges;
    private bool _canCancelDraft;

    public void Attach(CurveEditorToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        // The predicates read the fields on every query, so the setters change availability
        // without rebuilding the commands.
        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
        _toolBar.UndoCommand = new DelegateCommand(() => _undo.OnNext(Unit.Default), () => _canUndoChanges);
        _toolBar.CancelDraftCommand = new DelegateCommand(() => _cancel.OnNext(Unit.Default), () => _canCancelDraft);
    }

    public IObservable<Unit> Update => _update.AsObservable();

    public IObservable<Unit> UndoChanges => _undo.AsObservable();

    public IObservable<Unit> CancelDraft => _cancel.AsObservable();

    public void SetCanUpdate(bool value)
    {
        _canUpdate = value;

        // There are no null checks here: calling any setter before Attach throws
        // NullReferenceException.
        _toolBar.UpdateCommand.RaiseCanExecuteChanged();
    }

    public void SetCanUndoChanges(bool value)
    {
        _canUndoChanges = value;

        _toolBar.UndoCommand.RaiseCanExecuteChanged();
    }

    public void SetCanCancelDraft(bool value)
    {
        _canCancelDraft = value;

        _toolBar.CancelDraftCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Only controls visibility; whether cancel can run is decided separately by SetCanCancelDraft.
    /// </summary>
    public void SetShowCancelButton(bool value)
    {
        _toolBar.ShowCancelButton = value;
    }
}
