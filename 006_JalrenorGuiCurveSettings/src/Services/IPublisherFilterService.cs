/*
 * Builds selectable publisher items from publisher ids and users, relative to the current user,
 * and exposes publisher filter arguments.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services;

public interface IPublisherFilterService : IDisposable
{
    List<ISelectableUserItem> GetPublishers(IList<int> publisherIds, IList<User> users, User currentUser);

    IObservable<PublisherFilterArgs> Filter { get; }
}
