/*
 * Contract for a disposable controller that owns a release notes view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.Info.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.Controllers;

public interface IReleaseNotesViewModelController : IDisposable
{
    ReleaseNotesViewModel ViewModel { get; }
}
