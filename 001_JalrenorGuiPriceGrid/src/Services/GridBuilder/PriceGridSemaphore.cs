using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc />
/// <summary>
///   PriceGridSemaphore
/// </summary>
internal sealed class PriceGridSemaphore : IPriceGridSemaphore
{
    private bool                _disposed;
    /// <summary>
    /// With an initial count of 1, only one grid build can hold the lock at a time.
    /// </summary>
    private readonly SemaphoreSlim _semaphoreSlim = new(1);

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    ~PriceGridSemaphore()
    {
        // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
        Dispose(false);
    }

    /// <inheritdoc />
    public bool Wait(TimeSpan timeout)
    {
        // This returns false on timeout without taking the lock; Release must follow only a true
        // result.
        return _semaphoreSlim.Wait(timeout);
    }

    /// <inheritdoc />
    public void Release()
    {
        _semaphoreSlim.Release();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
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
            // After this, Wait and Release throw ObjectDisposedException.
            _semaphoreSlim.Dispose();
        }

        _disposed = true;
    }
}
