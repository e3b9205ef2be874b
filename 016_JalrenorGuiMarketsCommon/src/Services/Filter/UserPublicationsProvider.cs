/*
 * Emits the sorted ids of the price curves whose PublisherId equals the current user's id,
 * computed again each time the price curve settings change. The first user id received is used for
 * the whole life of the object. Results go through a BehaviorSubject seeded with null, so a
 * subscriber gets null until the first real list and then the latest list. The source is connected
 * lazily on first access to PublicationCurveIds and disconnected by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

internal sealed class UserPublicationsProvider : IUserPublicationsProvider
{
    private readonly ICurveControlService _curveControlService;
    private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;
    private readonly IConnectableObservable<IList<int>> _publicationIds;
    private readonly object _synch = new();
    private bool _connected;
    private IDisposable? _disposable;
    private bool _disposed;

    public UserPublicationsProvider(
        ICurveControlService curveControlService,
        IPriceCurveSettingsProvider priceCurveSettingsProvider)
    {
        _curveControlService = curveControlService;
        _priceCurveSettingsProvider = priceCurveSettingsProvider;
        _publicationIds = UserPublicationCurveIds()
            .Multicast(new BehaviorSubject<IList<int>>(null!));
    }
        
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~UserPublicationsProvider()
    {
        Dispose(disposing: false);
    }

    public IObservable<IList<int>> PublicationCurveIds
    {
        get
        {
            // The lock makes sure concurrent first reads connect the source only once.
            lock (_synch)
            {
                if (!_connected)
                {
                    _disposable = _publicationIds.Connect();
                    _connected = true;
                }
            }

            return _publicationIds.AsObservable();
        }
    }

    private IObservable<IList<int>> UserPublicationCurveIds()
    {
        var userId = _curveControlService.CurrentUser.Take(1).Select(u => u.Id);

        // Null settings are dropped, and CombineLatest emits only once both the settings and the
        // user id have arrived.
        return _priceCurveSettingsProvider.PriceCurveSettings
            .Where(items => items != null)!
            .CombineLatest(userId, GetPublisherIds)
            .DistinctUntilChanged(new CollectionEqualityComparer<int>())
            .Cast<IList<int>>()
            .Do(ids => _ = ids);
    }

    private static IList<int> GetPublisherIds(Dictionary<int, PriceCurveSetting> priceCurveSettings, int userId)
    {
        return priceCurveSettings
            .Where(kvp => kvp.Value.PublisherId == userId)
            .Select(kvp => kvp.Key)
            .OrderBy(id => id)
            .ToList();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
