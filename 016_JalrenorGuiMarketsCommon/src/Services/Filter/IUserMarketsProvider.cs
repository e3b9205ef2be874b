/*
 * Disposable provider with a Connect call and an observable of user market lists.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserMarketsProvider : IDisposable
{
    void Connect();

    IObservable<IList<UserMarket>> UserMarkets { get; }
}
