/*
 * Drives an edit dialog toolbar's undo and update buttons from a single has-changes flag and locks
 * navigation while edits are pending. Attach installs commands that push into two subjects,
 * exposed as UndoPublicationControlChanges and UpdatePublicationControlChanges. SetHasChanges sets
 * both enablement flags, refreshes both commands, and tells the navigation menu service to enable
 * navigation only when there are no changes. Disposal follows the standard dispose pattern with a
 * guard flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

/// <inheritdoc/>
public sealed class PublicationControlsToolBarService : IPublicationControlsToolBarService, IDisposable
{
    private readonly CompositeDisposable _disposables = new ();
    private readonly Subject<Unit> _undo = new ();
    private readonly Subject<Unit> _update = new ();
    private readonly INavigationMenuEnabledService _navigationMenuService;
    private EditDialogToolBarViewModel _toolBar;
    private bool _canUndo;
    private bool _canUpdate;
    private bool _disposed;

    public PublicationControlsToolBarService(INavigationMenuEnabledService navigationMenuService)
    {
        _navigationMenuService = navigationMenuService;
    }

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    ~PublicationControlsToolBarService()
    {
        Dispose(false);
    }

    /// <inheritdoc/>
    public void Attach(EditDialogToolBarViewModel toolBar)
    {
        _toolBar = toolBar;
        _toolBar.UndoCommand = new DelegateCommand(() => _undo.OnNext(Unit.Default), () => _canUndo);
        _toolBar.UpdateCommand = new DelegateCommand(() => _update.OnNext(Unit.Default), () => _canUpdate);
    }

    /// <inheritdoc/>
    public void SetHasChanges(bool hasChanges)
    {
        // For example, SetHasChanges(true) enables both buttons and calls
        // SetNavigationEnabled(false), while SetHasChanges(false) disables them and re-enables
        // navigation.
        _canUndo = hasChanges;
        _toolBar?.UndoCommand.RaiseCanExecuteChanged();

        _canUpdate = hasChanges;
        _toolBar?.UpdateCommand.RaiseCanExecuteChanged();

        var enableNavigation = hasChanges is false;

        // Navigation is updated even before Attach, because only the toolbar refresh is
        // null-guarded.
        _navigationMenuService.SetNavigationEnabled(enableNavigation);
    }

    /// <inheritdoc/>
    public IObservable<Unit> UndoPublicationControlChanges => _undo;

    /// <inheritdoc/>
    public IObservable<Unit> UpdatePublicationControlChanges => _update;

    /// <inheritdoc />
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // A repeated Dispose call returns here, so the composite is disposed at most once.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}
