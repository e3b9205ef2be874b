/*
 * Links an FX premiums toolbar to its owner through a single Update command that emits on a
 * private subject and is gated by a flag set through SetCanUpdate.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class FxPremiumsToolBarService : IFxPremiumsToolBarService
{
    private readonly Subject<Unit> _update = new();
    private FxPremiumsToolBarViewModel _toolBar;
    private bool _canUpdate;

    public void Attach(FxPremiumsToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
    }

    public IObservable<Unit> Update => _update.AsObservable();

    public void SetCanUpdate(bool value)
    {
        _canUpdate = value;

        _toolBar?.UpdateCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// True once Attach has stored a non-null view model; before that, SetCanUpdate only records
    /// the flag.
    /// </summary>
    public bool ToolBarVisible => _toolBar is not null;
}
