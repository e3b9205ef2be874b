/*
 * Initialized with a user markets service, it exposes a stream of user markets filter arguments.
 */
using System;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserMarketsUpdateReasonService : IDisposable
{
    void Initialize(
        IUserMarketsWithSettingsService userMarketsWithSettingsService);

    IObservable<UserMarketsFilterArgs> UserMarketsFilter { get; }
}
