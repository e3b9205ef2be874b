/*
 * Connects a curve-approvals toolbar to its owner: Attach gives the view model Update and Undo
 * commands that emit on private subjects, which callers see only through AsObservable wrappers.
 * The two setters store gate flags and make the commands re-query them, while SetToolBarEnabled
 * writes straight to the view model.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public sealed class CurveApprovalsToolBarService : ICurveApprovalsToolBarService
{
    private readonly Subject<Unit> _update = new();
    private readonly Subject<Unit> _undo = new();

    private CurveApprovalsToolBarViewModel _toolBar;
    private bool _canUpdate;
    private bool _canUndoChanges;

    public void Attach(CurveApprovalsToolBarViewModel toolBar)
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

        // The null-conditional calls let this run before Attach; the stored flag is read once the
        // command exists.
        _toolBar?.UpdateCommand?.RaiseCanExecuteChanged();
    }

    public void SetCanUndoChanges(bool value)
    {
        _canUndoChanges = value;

        _toolBar?.UndoCommand?.RaiseCanExecuteChanged();
    }

    public void SetToolBarEnabled(bool value)
    {
        // Needs Attach first, since _toolBar is dereferenced without a null check.
        _toolBar.ToolBarEnabled = value;
    }
}
