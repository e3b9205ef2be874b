/*
 * A disposable semaphore abstraction with a timed Wait that returns bool and a matching Release.
 */
using System;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceGridSemaphore : IDisposable
{
    bool Wait(TimeSpan timeout);
    void Release();
}
