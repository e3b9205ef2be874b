/*
 * Stamps log lines with the milliseconds on one shared stopwatch since StartLog last restarted it;
 * Log writes to the caller's logger, Checkpoint and DispatcherStarted to this class's own.
 */
using System.Diagnostics;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.Services;

public class PerformanceLogger : IPerformanceLogger
{
    /// <summary>
    /// Before any StartLog the stopwatch is not running, so every stamp reads 0 ms.
    /// </summary>
    private readonly Stopwatch _stopwatch = new();
    private readonly ILogger _log;

    public PerformanceLogger(ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType());
    }

    public void StartLog() => _stopwatch.Restart();

    public void Log(ILogger log, string source, string message)
    {
        log.Info($"[{_stopwatch.ElapsedMilliseconds} ms] {source} : {message}");
    }

    public void Checkpoint()
    {
        _log.Info($"[{_stopwatch.ElapsedMilliseconds} ms] Checkpoint");
    }

    public void DispatcherStarted()
    {
        _log.Info($"[{_stopwatch.ElapsedMilliseconds} ms] Dispatcher Started");
    }
}
