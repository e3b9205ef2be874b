/*
 * Supplies the current local time of day, without a date.
 */
namespace Jalrenor.Gui.Common.Services;

public interface ILocalTimeProvider
{
    TimeOnly LocalTime { get; }
}
