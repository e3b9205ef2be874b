using System.Reactive.Concurrency;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Tests.Support;

/// <summary>Runs dispatcher and pool work at once on the calling thread.</summary>
public class ImmediateSchedulerProvider : ISchedulerProvider
{
    public IScheduler Dispatcher => Scheduler.Immediate;
    public IScheduler TaskPool => Scheduler.Immediate;
}
