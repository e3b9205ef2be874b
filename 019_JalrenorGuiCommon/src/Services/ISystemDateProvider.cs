namespace Jalrenor.Gui.Common.Services;

public interface ISystemDateProvider
{
    /// <summary>
    /// The local date on subscribe, then again each time the date changes.
    /// </summary>
    IObservable<DateTime?> SystemDate { get; }
}
