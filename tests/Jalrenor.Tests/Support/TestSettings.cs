using System.Runtime.CompilerServices;

// The jobs share one dashboard settings file and log4net's process-wide configuration, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalrenor.Tests.Support;

internal static class TestSettings
{
    /// <summary>
    /// The immediate dispatcher runs the UI thread's work on the pool threads that push it, and holds them there. The
    /// pool starts with one thread a core and adds one only about every half second, so on two cores SignalR's events
    /// queued behind that work were handled up to seconds late, and Reconnecting after Closed or Reconnected. Threads
    /// enough from the start keep them prompt, as in the program, where that work waits for the UI thread instead.
    /// </summary>
    [ModuleInitializer]
    internal static void StartThePoolWithThreadsForTheDispatchersWork()
    {
        ThreadPool.GetMinThreads(out _, out var completionPortThreads);
        ThreadPool.SetMinThreads(64, completionPortThreads);
    }
}
