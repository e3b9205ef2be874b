/*
 * Reads the machine's local clock on each access and drops the date.
 */
namespace Jalrenor.Gui.Common.Services;

public class LocalTimeProvider : ILocalTimeProvider
{
    public TimeOnly LocalTime => TimeOnly.FromDateTime(DateTime.Now);
}
