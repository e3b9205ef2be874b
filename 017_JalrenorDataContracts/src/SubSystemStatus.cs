/*
 * Health level in a ServiceStatusNotification; Ok is the default zero value.
 */
namespace Jalrenor.DataContracts;

public enum SubSystemStatus
{
    Ok,
    Unavailable,
    Warning,
    ActionRequired
}
