/*
 * Passes each ILogger call directly to the log4net ILog it wraps, adding no behaviour of its own.
 */
using Jalrenor.ServiceContracts;
using log4net;

namespace Jalrenor.Gui.Common;

/// <summary>
/// The program's logger over a log4net logger.
/// </summary>
public class Logger : ILogger
{
    private readonly ILog _log;

    public Logger(ILog log)
    {
        _log = log;
    }

    public void Info(string message) => _log.Info(message);

    public void Warn(string message) => _log.Warn(message);

    public void Error(string message) => _log.Error(message);

    public void Error(string message, Exception exception) => _log.Error(message, exception);

    /// <summary>
    /// ErrorFormat fills {0}-style placeholders from args; it does not attach an exception the way
    /// the two-argument overload does.
    /// </summary>
    public void Error(string format, params object[] args) => _log.ErrorFormat(format, args);
}
