/*
 * Shows or hides the publishers toolbar depending on whether the current user is a publisher.
 * Attach subscribes to the curve control service's CurrentUser stream, skips null users, maps each
 * user to IsPublisher, drops repeated values, and sets ShowToolBar on the dispatcher scheduler.
 * The resulting subscription is kept so that Dispose can end it.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

#pragma warning disable SA1010
/// <inheritdoc cref="IPublishersToolBarService"/>
public sealed class PublishersToolBarService : IPublishersToolBarService, IDisposable
{
    private readonly ICurveControlService _curveControlService;
    private readonly ISchedulerProvider _schedulerProvider;

    private IDisposable _disposable;
    private bool _disposed;

    /// <summary>
    /// Initializes an instance of the <see cref="PublishersToolBarService"/> class.
    /// </summary>
    /// <param name="curveControlService">To get the <see cref="ICurveControlService.CurrentUser"/>.</param>
    /// <param name="schedulerProvider">To observe user changes on the dispatcher.</param>
    public PublishersToolBarService(ICurveControlService curveControlService, ISchedulerProvider schedulerProvider)
    {
        _curveControlService = curveControlService;
        _schedulerProvider = schedulerProvider;
    }

    /// <inheritdoc />
    ~PublishersToolBarService()
    {
        Dispose(false);
    }

    /// <inheritdoc/>
    public void Attach(PublishersToolBarViewModel toolBar)
    {
        // Because of DistinctUntilChanged, a user sequence of publisher, publisher, non-publisher
        // sets ShowToolBar only twice, and a null user leaves the last value in place.
        _disposable = _curveControlService.CurrentUser
                                          .Where(user => user is not null)
                                          .Select(user => user.IsPublisher)
                                          .DistinctUntilChanged()
                                          .ObserveOn(_schedulerProvider.Dispatcher)
                                          .Subscribe(isPublisher => toolBar.ShowToolBar = isPublisher);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // The call is null-conditional because Dispose can run before Attach has created a
            // subscription; the finalizer path never reaches here because disposing is false.
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
