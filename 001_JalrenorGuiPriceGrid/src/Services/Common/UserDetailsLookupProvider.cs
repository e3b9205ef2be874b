/*
 * Builds and publishes a map from curve publisher id to a display line of user details, for the
 * publishers seen in price curve settings. Initialize must be called before anything is published.
 * It batches settings updates over 100 ms windows, flattens them into publisher ids, and pairs
 * each batch with the latest user list. Each id is resolved at most once and cached in _lookup,
 * through the user list and then the directory service. A copy of the cache is pushed to
 * UserDetails only when a batch brings an id not seen before.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.PriceGrid.Services.Common;

internal sealed class UserDetailsLookupProvider : IUserDetailsLookupProvider, IDisposable
{
    private readonly ICurveControlService _curveControlService;
    private readonly IUserDirectoryService _userDirectoryService;
    private readonly IDirectoryEntryToUserDetailsConverter _userDetailsConverter;
    private readonly ISchedulerProvider _schedulerProvider;

    private bool _disposed;

    private readonly Dictionary<int, string?> _lookup = new();
    /// <summary>
    /// Starts with null, so a new subscriber gets null until the first lookup is published.
    /// </summary>
    private readonly BehaviorSubject<Dictionary<int, string?>> _userDetails = new(null);

    private IDisposable? _disposable;

    public UserDetailsLookupProvider(
        ICurveControlService curveControlService,
        IUserDirectoryService userDirectoryService,
        IDirectoryEntryToUserDetailsConverter userDetailsConverter,
        ISchedulerProvider schedulerProvider)
    {
        _curveControlService = curveControlService;
        _userDirectoryService = userDirectoryService;
        _userDetailsConverter = userDetailsConverter;
        _schedulerProvider = schedulerProvider;
    }

    public IObservable<Dictionary<int, string?>> UserDetails => _userDetails.AsObservable();

    public void Initialize()
    {
        var usersObs = _curveControlService.Users.Where(u => u is not null);

        // Buffer emits on the task-pool scheduler, so UpdateUserDetails can run off the calling
        // thread. Empty windows are dropped, and null settings lists inside a window are skipped
        // before flattening.
        var curvePublishersObs = _curveControlService.PriceCurveSettings.Where(settings => settings is not null).Buffer(
                TimeSpan.FromMilliseconds(100),
                _schedulerProvider.TaskPool).Where(items => items is not null && items.Any())
            .Select(items => items.Where(i => i is not null).SelectMany(i => i))
            .Select(curves => curves.Select(c => c.PublisherId));

        // CombineLatest emits nothing until both a publisher batch and a non-null user list have
        // arrived, and it emits again when either one changes.
        _disposable = curvePublishersObs.CombineLatest(usersObs, (ids, u) => new { CurvePublishers = ids, Users = u })
            .Subscribe(value =>
            {
                UpdateUserDetails(value.CurvePublishers, value.Users);
            });
    }

    private void UpdateUserDetails(IEnumerable<int> curvePublishers, IList<Jalrenor.DataContracts.User> users)
    {
        var publisherIds = curvePublishers.Distinct().ToList();

        // Example: with cached keys {1, 2}, ids [2, 3, 3] reduce to [2, 3]; id 3 is new, so it is
        // resolved and {1, 2, 3} is published. Ids [1, 2] return early and publish nothing.
        var hasNewPublisher = publisherIds.Except(_lookup.Keys).Any();

        if (hasNewPublisher is false)
        {
            return;
        }

        foreach (var publisherId in publisherIds)
        {
            if (_lookup.ContainsKey(publisherId))
            {
                continue;
            }

            var user = users.FirstOrDefault(user => user.Id == publisherId);

            // An id with no matching user is cached as null and is skipped on later batches, so it
            // is not retried even if the user list later contains it.
            if (user is null)
            {
                _lookup.Add(publisherId, null);
                continue;
            }

            var directoryEntry = _userDirectoryService.GetDirectoryEntry(user.UserName);
            // Falls back to the bare user name when the directory lookup finds no entry.
            var details = directoryEntry is not null
                ? _userDetailsConverter.ConvertDirectoryEntry(directoryEntry)
                : $"Publisher : {user.UserName}";
            _lookup.Add(publisherId, details);
        }

        // Publishes a copy so that later additions to _lookup do not change a dictionary
        // subscribers already hold.
        _userDetails.OnNext(new Dictionary<int, string?>(_lookup));
    }

    [ExcludeFromCodeCoverage]
    ~UserDetailsLookupProvider()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the subscription is released, and only on explicit Dispose; the finalizer path just
    /// marks the instance disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
