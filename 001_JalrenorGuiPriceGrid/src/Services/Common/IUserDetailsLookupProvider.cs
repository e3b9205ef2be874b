namespace Jalrenor.Gui.PriceGrid.Services.Common;

using System;
using System.Collections.Generic;

/// <summary>
/// Details full name of a user, order by id.
/// </summary>
public interface IUserDetailsLookupProvider : IDisposable
{
    /// <summary>
    /// Gets the UserDetails.
    /// </summary>
    IObservable<Dictionary<int, string>> UserDetails { get; }

    /// <summary>
    /// The Initialize.
    /// </summary>
    void Initialize();
}
