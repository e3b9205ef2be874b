namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// In this namespace because its caller (011 MonthEndResetNotificationService) imports only
/// Jalrenor.Gui.Common.Services and Jalrenor.DataContracts.
/// </summary>
public static class DateTimeExtensions
{
    public static DateOnly ToDateOnly(this DateTime dateTime) => DateOnly.FromDateTime(dateTime);
}
