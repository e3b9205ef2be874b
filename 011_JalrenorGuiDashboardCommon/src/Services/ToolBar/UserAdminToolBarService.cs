/*
 * Exposes an update-user toolbar command as an observable. Attach installs a command that signals
 * a subject read through UpdateUser, and SetCanUpdateUser stores the enablement flag and tells the
 * command to re-query it. If no toolbar is attached yet, only the flag is stored.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

/// <inheritdoc/>
public class UserAdminToolBarService : IUserAdminToolBarService
{
    private readonly Subject<Unit> _updateUser = new ();

    private UserAdminToolBarViewModel _toolBar;
    private bool _canExecuteUpdateUser;

    /// <inheritdoc/>
    public void Attach(UserAdminToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        _toolBar.UpdateUserCommand = new DelegateCommand(() => _updateUser.OnNext(Unit.Default), () => _canExecuteUpdateUser);
    }

    /// <inheritdoc/>
    public IObservable<Unit> UpdateUser => _updateUser.AsObservable();

    /// <inheritdoc/>
    public void SetCanUpdateUser(bool value)
    {
        _canExecuteUpdateUser = value;
        _toolBar?.UpdateUserCommand.RaiseCanExecuteChanged();
    }
}
