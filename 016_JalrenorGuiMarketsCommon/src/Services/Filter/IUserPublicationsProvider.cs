/*
 * Disposable source of a stream of publication curve id lists.
 */
using System;
using System.Collections.Generic;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserPublicationsProvider : IDisposable
{
    IObservable<IList<int>> PublicationCurveIds { get; }
}
