/*
 * Links a partition-shift edit-dialog toolbar to its owner through a single Update command that
 * emits on a private subject, is observed through a read-only wrapper and is gated by the flag
 * that SetCanUpdate stores.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class PartitionShiftToolBarService : IPartitionShiftToolBarService
{
    private readonly Subject<Unit> _update = new();

    private EditDialogToolBarViewModel _toolBar;
    private bool _canUpdate;

    public void Attach(EditDialogToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
    }

    public IObservable<Unit> Update => _update.AsObservable();

    public void SetCanUpdate(bool value)
    {
        _canUpdate = value;

        // Before Attach, this only records the flag for the predicate to read later.
        _toolBar?.UpdateCommand?.RaiseCanExecuteChanged();
    }
}
