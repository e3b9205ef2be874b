namespace Jalrenor.Gui.Common.Services;

public interface ICurrentBusinessDateProvider
{
    /// <summary>
    /// Today's date, or the Friday before when today is a Saturday or Sunday.
    /// </summary>
    DateTime CurrentDate { get; }
}
