/*
 * Drives the publisher filter list. It builds selectable items for the ALL and MINE groupings and
 * for each publisher, keeps their selections consistent as the user toggles them, and publishes
 * the resulting filter text and publisher ids. GetPublishers has to run first: it creates the
 * items, subscribes to each item's IsSelected changes and emits the initial filter. Toggling an
 * item runs OnItemSelected, which cascades the selection while _isInUpdate is set and then calls
 * UpdateFilter to push new args on Filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.CurveSettings.Services;

internal sealed class PublisherFilterService : IPublisherFilterService
{
    private const string All = "ALL";
    private const string Mine = "MINE";

    /// <summary>
    /// Holds the publisher items by publisher id; ALL and MINE are kept out of it, so filter ids
    /// only ever come from here.
    /// </summary>
    private readonly Dictionary<int, ISelectableUserItem> _itemLookup = new();
    private readonly CompositeDisposable _disposables = new();
    /// <summary>
    /// Starts with null, so subscribers see null until GetPublishers first runs UpdateFilter.
    /// </summary>
    private readonly BehaviorSubject<PublisherFilterArgs?> _filter = new(null);

    private ISelectableUserItem _allUsersSelectableItem;
    private ISelectableUserItem _currentUserSelectableItem;
    /// <summary>
    /// True while OnItemSelected is changing selections, so the item subscriptions ignore those
    /// changes instead of handling them again.
    /// </summary>
    private bool _isInUpdate;
    private bool _disposed;
    private bool _isPublisher;

    public IObservable<PublisherFilterArgs?> Filter => this._filter.AsObservable();

    public List<ISelectableUserItem> GetPublishers(
        IList<int> publisherIds,
        IList<Jalrenor.DataContracts.User> users,
        Jalrenor.DataContracts.User currentUser)
    {
        var items = new List<ISelectableUserItem>();
        // Whether the current user is one of the publishers decides the default selection:
        // publishers start on MINE and everyone else starts on ALL.
        _isPublisher = publisherIds.Contains(currentUser!.Id);

        // Create the special filter items on first use
        if (_allUsersSelectableItem == null)
        {
            // ALL and MINE are created and returned only on the first call; later calls return
            // only newly seen publisher items.
            _allUsersSelectableItem = _isPublisher
                    ? new SelectableUserItem(All, true, null) { IsSelected = false }
                    : new SelectableUserItem(All, true, null) { IsSelected = true };

            items.Add(_allUsersSelectableItem);
        }

        if(_currentUserSelectableItem == null)
        {
            _currentUserSelectableItem = _isPublisher
                ? new SelectableUserItem(Mine, true, currentUser.Id) { IsSelected = true }
                : new SelectableUserItem(Mine, true, currentUser.Id);

            items.Add(_currentUserSelectableItem);
        }

        // Create the user items
        foreach (var publisherId in publisherIds)
        {
            // Ids already in the lookup return false, so a repeated id is added once and never
            // subscribed again.
            if (CreateSelectablePublisherItem(publisherId, users, currentUser, out var item))
            {
                items.Add(item!);
            }
        }

        // Only items returned by this call are subscribed, which keeps each item at a single
        // subscription across repeated calls.
        items.ForEach(item =>
        {
            item.ObservePropertyChanged(vm => vm.IsSelected)
                .Where(_ => !_isInUpdate)
                .Subscribe(OnItemSelected)
                .AddTo(_disposables);
        });

        // Trigger initial update
        UpdateFilter();

        return items;
    }

    private bool CreateSelectablePublisherItem(
        int publisherId,
        IEnumerable<Jalrenor.DataContracts.User> users,
        Jalrenor.DataContracts.User currentUser,
        out ISelectableUserItem? item)
    {
        if (_itemLookup.ContainsKey(publisherId))
        {
            item = null;
            return false;
        }

        var user = users.FirstOrDefault(u => u.Id == publisherId);
        // A publisher missing from users is shown by id, so id 42 is shown as "User [42]".
        var userNameFormat = user != null ? user.DisplayName : $"User [{publisherId}]";

        // Worked case: current user 5 is a publisher and the ids are [5, 9]. ALL starts cleared,
        // so 5 takes this branch and is selected, while 9 falls to the third branch and stays
        // cleared, giving a filter of [5].
        if (publisherId == currentUser.Id && _isPublisher && _allUsersSelectableItem.IsSelected == false)
        {
            item = new SelectableUserItem(userNameFormat, isGroupingItem: false, publisherId)
            {
                IsSelected = true
            };
        }
        else if (_isPublisher == false && _allUsersSelectableItem.IsSelected)
        {
            item = new SelectableUserItem(userNameFormat, isGroupingItem: false, publisherId)
            {
                IsSelected = true
            };
        }
        else if(_isPublisher && _allUsersSelectableItem.IsSelected == false)
        {
            item = new SelectableUserItem(userNameFormat, isGroupingItem: false, publisherId)
            {
                IsSelected = false
            };
        }
        else
        {
            // Reached for a publisher when ALL is selected, or for a non-publisher when ALL is
            // cleared; the item is selected.
            item = new SelectableUserItem(userNameFormat, isGroupingItem: false, publisherId)
            {
                IsSelected = true
            };
        }

        _itemLookup.Add(publisherId, item);

        return true;
    }

    private void OnItemSelected(ISelectableUserItem selectedItem)
    {
        // This method updates the other filters depending on the selection
        // e.g. if the user selects the "ALL" publishers item, then
        // all additional publisher items will also be selected.
        _isInUpdate = true;

        // Toggling a single publisher item matches neither branch and only refreshes the filter;
        // ALL and MINE keep their state.
        if (ReferenceEquals(selectedItem, _allUsersSelectableItem))
        {
            // Here, all items must just be set to the selected status
            _currentUserSelectableItem.IsSelected = selectedItem.IsSelected;

            // Toggling ALL copies its state to MINE and to every publisher item, so clearing ALL
            // clears everything.
            foreach (var item in _itemLookup.Values)
            {
                item.IsSelected = selectedItem.IsSelected;
            }
        }
        else if (ReferenceEquals(selectedItem, _currentUserSelectableItem))
        {
            switch (selectedItem.IsSelected)
            {
                case false:

                    // Clearing MINE changes nothing else and emits no new filter, so the previous
                    // filter args stay current.
                    _isInUpdate = false;
                    return;

                default:
                    // Selecting MINE clears ALL and leaves only the current user's publisher item
                    // selected. If the user is not a publisher, no item stays selected, and
                    // UpdateFilter then falls back to all ids.
                    _allUsersSelectableItem.IsSelected = false;

                    foreach (var kvp in _itemLookup)
                    {
                        var item = kvp.Value;
                        var publisherId = kvp.Key;
                        item.IsSelected = publisherId == _currentUserSelectableItem?.Id;
                    }
                    break;
            }
        }

        // Finally, trigger the filter update
        UpdateFilter();

        _isInUpdate = false;
    }

    private void UpdateFilter()
    {
        var text = GetFilterText();

        // An empty selection means no restriction and every known id is sent; items 5 and 9 with
        // neither selected yield [5, 9].
        var publisherIds = _itemLookup.Values.Any(i => i.IsSelected)
            ? _itemLookup.Where(kvp => kvp.Value.IsSelected).Select(kvp => kvp.Key).ToList()
            : _itemLookup.Select(kvp => kvp.Key).ToList();

        _filter.OnNext(new PublisherFilterArgs(text, publisherIds));
    }

    private string GetFilterText()
    {
        // When ALL is selected but some item is cleared, the text falls through to the count-based
        // cases below. With ALL selected and an empty lookup the text is also ALL PUBLISHERS,
        // since All() is true when there are no items.
        if (_allUsersSelectableItem.IsSelected)
        {
            if (_itemLookup.Values.All(i => i.IsSelected))
                return "ALL PUBLISHERS";
        }

        var selectedItems = _itemLookup.Values.Where(i => i.IsSelected).ToList();

        // One selected item shows its own DisplayText, several show MULTIPLE, and none shows ALL
        // PUBLISHERS, which matches UpdateFilter sending every id.
        if (selectedItems.Count == 1)
            return selectedItems[0].DisplayText;

        if (selectedItems.Count != 0)
            return "MULTIPLE";

        return "ALL PUBLISHERS";
    }

    [ExcludeFromCodeCoverage]
    ~PublisherFilterService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Only the explicit Dispose path releases the IsSelected subscriptions.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}
