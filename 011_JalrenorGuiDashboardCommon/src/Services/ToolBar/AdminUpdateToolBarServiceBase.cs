/*
 * Drives an admin toolbar with Update and Undo buttons. Attach wires the toolbar's commands to two
 * subjects, so clicks surface through the Update and Undo observables, while the SetCan methods
 * hold the flags that the commands query. Enabling update also disables navigation, and the
 * validation methods write error text and the icon flag straight onto the attached toolbar. Before
 * Attach, the SetCan methods still record their flags, but validation calls are ignored.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
  public class AdminUpdateToolBarServiceBase : IAdminUpdateToolBarServiceBase
  {
    public AdminUpdateToolBarServiceBase(INavigationMenuEnabledService navigationMenuService)
    {
      _navigationMenuService = navigationMenuService;
    }

    public void Attach(AdminUpdateToolBarViewModel toolBar)
    {
      _toolBar = toolBar;

      // CanExecute reads the flag when it is queried, so the button state changes only when a
      // setter calls RaiseCanExecuteChanged.
      _toolBar.UpdateCommand = new DelegateCommand(() =>
      {
        // The null-conditional makes clicks after Dispose do nothing.
        _update?.OnNext(Unit.Default);
      }, () => _canUpdate);

      _toolBar.UndoCommand = new DelegateCommand(() =>
      {
        _undo?.OnNext(Unit.Default);
      }, () => _canUndo);
    }

    public IObservable<Unit> Update => _update.AsObservable();

    public IObservable<Unit> Undo => _undo.AsObservable();

    public void SetCanUpdate(bool value)
    {
      _canUpdate = value;
      // The toolbar is null before Attach; the flag is still stored and is read once the command
      // exists.
      _toolBar?.UpdateCommand.RaiseCanExecuteChanged();

      var enableNavigation = !value; // if we are updating, we now have to disable navigation
      _navigationMenuService.SetNavigationEnabled(enableNavigation);
    }

    public void SetCanUndo(bool value)
    {
      _canUndo = value;
      _toolBar?.UndoCommand.RaiseCanExecuteChanged();
    }

    public void SetValidationError(string error)
    {
      if (_toolBar == null)
      {
        return;
      }

      _toolBar.ValidationText = error;
      _toolBar.ShowValidationIcon = true;
    }

    public void SetValidationErrors(IList<string> errors)
    {
      if (_toolBar == null)
      {
        return;
      }

      // Example: the errors "a" and "b" become two lines of text, a then b; an empty list gives
      // empty text but still shows the icon.
      _toolBar.ValidationText = string.Join(Environment.NewLine, errors);
      _toolBar.ShowValidationIcon = true;
    }

    public void ClearValidation()
    {
      if (_toolBar == null)
      {
        return;
      }

      _toolBar.ShowValidationIcon = false;
      _toolBar.ValidationText = null;
    }

    public void Dispose()
    {
      GC.SuppressFinalize(this);
      Dispose(true);
    }

    /// <summary>
    /// With disposing false only the flag is set; the subjects are released only on the explicit
    /// Dispose path.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      if (disposing)
      {
        _update?.Dispose();
        _update = null;
        _undo?.Dispose();
        _undo = null;
      }

      _disposed = true;
    }

    private readonly INavigationMenuEnabledService _navigationMenuService;

    private AdminUpdateToolBarViewModel _toolBar;

    private bool _canUpdate;
    private bool _canUndo;

    private Subject<Unit> _update = new Subject<Unit>();
    private Subject<Unit> _undo = new Subject<Unit>();

    private bool _disposed;

  }
}
