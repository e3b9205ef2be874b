/*
 * Drives the price grid display settings dialog. It fills the header alignment choices, opens the
 * dialog when the assigned toolbar's ShowPriceGridSettings becomes true, and closes it through
 * CloseDialogCommand. Opening only works once ToolBar is set on the view model after construction,
 * since that assignment is what starts watching the toolbar.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

using Prism.Commands;

using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;

namespace Jalrenor.Gui.PriceGrid.Controllers.Display;

public sealed class GridDisplaySettingsController : IGridDisplaySettingsController, IDisposable
{
    private bool _disposed;

    public GridDisplaySettingsViewModel ViewModel { get; } = new();
    
    [ExcludeFromCodeCoverage]
    ~GridDisplaySettingsController()
    {
        Dispose(false);
    }

    private readonly CompositeDisposable _disposables = new();

    public GridDisplaySettingsController()
    {
        // A fixed set of three alignment choices, with Center listed first.
        ViewModel.HeaderAlignments = new[]
        {
            HorizontalAlignment.Center,
            HorizontalAlignment.Left,
            HorizontalAlignment.Right
        };
        
        // Each new ToolBar value starts another toolbar subscription, and all of them stay in
        // _disposables until this controller is disposed.
        ViewModel
            .ObservePropertyChanged(vm => vm.ToolBar)
            .Select(vm => vm.ToolBar)
            .Subscribe(_ => OnToolBar(ViewModel.ToolBar))
            .AddTo(_disposables);
        
        ViewModel.CloseDialogCommand = new DelegateCommand(() => ViewModel.ShowDialog = false);
    }

    private void OnToolBar(
        PriceGridToolBarViewModel toolBar)
    {
        // Only a change to true opens the dialog. A false value does not close it; closing is left
        // to CloseDialogCommand.
        toolBar
            .ObservePropertyChanged(tb => tb.ShowPriceGridSettings)
            .Where(tb => tb.ShowPriceGridSettings)
            .Subscribe(_ => ViewModel.ShowDialog = true)
            .AddTo(_disposables);
    }
    
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(obj: this);
    }

    private void Dispose(bool disposing)
    {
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
