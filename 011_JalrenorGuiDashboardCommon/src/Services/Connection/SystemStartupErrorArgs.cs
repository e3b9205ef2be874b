/*
 * Pairs a startup error kind with the hub's error message, as built by ConnectionStartupMonitor.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public class SystemStartupErrorArgs
{
    public SystemStartupErrorArgs(SystemStartupError error, string message)
    {
        SystemStartupError = error;
        Message = message;
    }

    public SystemStartupError SystemStartupError { get; }

    public string Message { get; }
}
