/*
 * Links a flat-price curve builder's edit-dialog toolbar to its owner: Attach installs Update and
 * Undo commands that emit on private subjects exposed as read-only observables, and their
 * CanExecute reads flags set by SetCanUpdate and SetCanUndo.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class FlatPriceCurveBuilderToolBarService : IFlatPriceCurveEditorToolBarService
{
    private readonly Subject<Unit> _update = new();
    private readonly Subject<Unit> _undo = new();

    private EditDialogToolBarViewModel _toolBar;
    private bool _canUpdate;
    private bool _canUndo;

    public void Attach(EditDialogToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
        _toolBar.UndoCommand = new DelegateCommand(() => _undo.OnNext(Unit.Default), () => _canUndo);
    }

    public IObservable<Unit> Update => _update.AsObservable();

    public IObservable<Unit> Undo => _undo.AsObservable();

    public void SetCanUpdate(bool value)
    {
        _canUpdate = value;

        // Because of the null-conditionals, calling this before Attach only records the flag, and
        // the predicate reads it once the command exists.
        _toolBar?.UpdateCommand?.RaiseCanExecuteChanged();
    }

    public void SetCanUndo(bool value)
    {
        _canUndo = value;

        _toolBar?.UndoCommand?.RaiseCanExecuteChanged();
    }
}
