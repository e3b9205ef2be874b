using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

internal sealed class ToolBarMenuProgressViewModelController : IToolBarMenuProgressViewModelController
{
    private bool _disposed;
    private readonly CompositeDisposable _disposables = [];

    public ToolBarMenuProgressViewModel ViewModel { get; } = new ToolBarMenuProgressViewModel();

    public ToolBarMenuProgressViewModelController(
        IProgressUpdateService progressUpdateService,
        ISchedulerProvider schedulerProvider)
    {
        // Busy updates pass straight through, so the indicator appears without delay.
        progressUpdateService.Progress
            .Where(args => args.IsBusy)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(OnProgress)
            .AddTo(_disposables);
        
        // Updates are sampled every 2 seconds on the task pool, and only an idle sample is shown.
        // If idle arrives at 0.3s and at 1.1s, only the 1.1s update is shown, at the 2s tick. An
        // idle update that a busy one follows within the window, or a window with no update,
        // shows nothing.
        progressUpdateService.Progress
            .Sample(TimeSpan.FromSeconds(2), schedulerProvider.TaskPool)
            .Where(args => !args.IsBusy)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(OnProgress)
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~ToolBarMenuProgressViewModelController() => Dispose(disposing: false);

    private void OnProgress(ProgressUpdateArgs args)
    {
        // Both streams arrive here on the dispatcher, so the view model is only written from the
        // UI thread.
        ViewModel.IsBusy = args.IsBusy;
        ViewModel.ProgressText = args.Text;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
