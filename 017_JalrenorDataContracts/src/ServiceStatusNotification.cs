/*
 * Status report of one named service within a subsystem; StatusMessages starts as an empty list.
 */
namespace Jalrenor.DataContracts;

public class ServiceStatusNotification
{
    public SubSystem SubSystem { get; init; }
    public SubSystemStatus SubSystemStatus { get; init; }
    public string ServiceName { get; init; } = "";
    public List<string> StatusMessages { get; init; } = [];
}
