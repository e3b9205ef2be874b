using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Times a grid load: StartLog starts the clock, each Log line carries the time since then.
/// </summary>
public interface IPerformanceLogger
{
    void StartLog();

    void Log(ILogger log, string source, string message);

    /// <summary>
    /// Logs the time since StartLog as the end of the load being timed.
    /// </summary>
    void Checkpoint();

    /// <summary>
    /// Logs the time since StartLog at which the dispatcher first ran queued updates.
    /// </summary>
    void DispatcherStarted();
}
