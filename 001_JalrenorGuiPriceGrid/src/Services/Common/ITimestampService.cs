namespace Jalrenor.Gui.PriceGrid.Services.Common;

using System;

/// <summary>
/// Defines the <see cref="ITimestampService" />.
/// </summary>
public interface ITimestampService
{
    /// <summary>
    /// Gets the Timestamp.
    /// </summary>
    IObservable<DateTime> Timestamp { get; }
}
