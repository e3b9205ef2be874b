/*
 * Parts of the system a ServiceStatusNotification reports on; None is the default value.
 */
namespace Jalrenor.DataContracts;

public enum SubSystem
{
    None,
    JalrenorGui,
    PriceFeed,
    ChatScraper,
    RealTime,
    RealTimeTraffic
}
