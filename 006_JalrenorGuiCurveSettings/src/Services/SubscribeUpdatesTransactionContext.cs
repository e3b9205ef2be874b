using System;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services;

/// <summary>
/// Handles stopping and restarting the change notifications from a view model
/// </summary>
public sealed class SubscribeUpdatesTransactionContext : IDisposable
{
    /// <summary>
    /// Pauses the view model's notifications for the lifetime of this object.
    /// </summary>
    private readonly ISubscribeUpdates _viewModel;
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscribeUpdatesTransactionContext" /> class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    public SubscribeUpdatesTransactionContext(ISubscribeUpdates viewModel)
    {
        this._viewModel = viewModel;
        // Notifications stay off until Dispose is called, so use this in a using block.
        this._viewModel.SubscribeUpdates = false;
    }

    [ExcludeFromCodeCoverage]
    ~SubscribeUpdatesTransactionContext()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            // Only an explicit Dispose turns notifications back on. A second call does nothing.
            this._viewModel.SubscribeUpdates = true;
        }

        _disposed = true;
    }
}
