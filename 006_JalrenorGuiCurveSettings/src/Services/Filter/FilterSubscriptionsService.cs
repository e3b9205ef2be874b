/*
 * Merges four filter inputs into one stream: curve group, publisher, curve source and the view
 * model's SearchText. On each emission it refilters the publisher rows and copies the three filter
 * texts onto the view model. Attach must run before SubscribeFilters, because both the pipeline
 * and ApplyFilter read _viewModel. The filter services arrive by property injection. The caller
 * owns the returned subscription, while Dispose disposes the three injected services.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.CurveSettings.ViewModels;
using CompositeDisposable = System.Reactive.Disposables.CompositeDisposable;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;

namespace Jalrenor.Gui.CurveSettings.Services.Filter;

/// <summary>
/// Combines all filter fields and applies them
/// </summary>
/// <param name="rowsFilterService"></param>
internal sealed class FilterSubscriptionsService(ICurvePublisherRowsFilterService rowsFilterService) : IFilterSubscriptionsService
{
    /// <summary>
    /// This is read only inside SubscribeFilters, so injection must finish before that call.
    /// </summary>
    [Inject]
    public IPublisherFilterService PublisherFilter { get; set; }

    [Inject]
    public ICurveGroupFilterSelectionService CurveGroupFilter { get; set; }

    [Inject]
    public ICurveSourceFilterService CurveSourceFilter { get; set; }

    /// <summary>
    /// Set by Attach and null until then.
    /// </summary>
    private CurveSettingsViewModel _viewModel;
    private bool _disposed;

    /// <summary>
    /// Attach ViewModel to a subscriber
    /// </summary>
    /// <param name="viewModel">An instance of the view model</param>
    public void Attach(CurveSettingsViewModel viewModel)
    {
       _viewModel = viewModel;
    }
    
    /// <summary>
    /// Subscribe to all filters.
    /// When any changes all of them are applied and search conditions and count are updated
    /// </summary>
    public IDisposable SubscribeFilters(IEnumerable<CurvePublisherViewModel> curvePublishers)
    {
        // StartWith emits the current SearchText at once, so the search input has a value for
        // CombineLatest from the start.
        var searchTextObserver = _viewModel
            .ObservePropertyChanged(vm => vm.SearchText)
            .StartWith([_viewModel])
            .Select(vm => vm.SearchText);

        // Null args are dropped so that the projection below can read their members.
        var publisherObserver = PublisherFilter.Filter
            .Where(filter => filter != null);

        var curveGroupObserver = CurveGroupFilter.Filter
            .Where(filter => filter != null);

        var sourceObserver = CurveSourceFilter.Filter
            .Where(filter => filter != null);

        // CombineLatest stays silent until all four inputs have produced a value. After that it
        // emits the latest of each on any change. For example, if the publisher filter never
        // emits, no filtering ever runs.
        var comparer =
            curveGroupObserver.CombineLatest(publisherObserver,sourceObserver, searchTextObserver,
                (curveGroupArgs, publisherArgs, sourceArgs, searchText) =>
                    new
                    {
                        curveGroupArgs.CurveGroupIds,
                        CurveGroupFilterText = curveGroupArgs.FilterText,
                        publisherArgs.PublisherIds,
                        PublisherFilterText = publisherArgs.FilterText,
                        sourceArgs.CurveSource,
                        CurveSourceFilterText = sourceArgs.FilterText,
                        SearchText = searchText
                    });

        // Every emission refilters the whole sequence. The sequence is enumerated again each time,
        // so a deferred sequence reflects its current contents.
        var subscription = comparer.Subscribe(filter =>
        {
            ApplyFilter(
                curvePublishers,
                filter.CurveGroupIds, filter.CurveGroupFilterText,
                filter.PublisherIds, filter.PublisherFilterText,
                filter.CurveSource, filter.CurveSourceFilterText,
                filter.SearchText);
        });

        // Disposing this service does not end this subscription, so the caller must dispose it to
        // stop filtering.
        return subscription;
    }

    [ExcludeFromCodeCoverage]
    ~FilterSubscriptionsService()
    {
        Dispose(false);
    }

    /// <inheritdoc cref="IDisposable.Dispose()" />
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void ApplyFilter(
        IEnumerable<CurvePublisherViewModel> curvePublishers,
        ICollection<int> curveGroupIds, string curveGroupFilterText,
        ICollection<int> publisherIds, string publisherFilterText,
        CurveSource curveSource, string curveSourceFilterText,
        string searchText)
    {
        // The rows are filtered first, and then the view model's filter labels are updated.
        rowsFilterService.FilterCurvePublisherRows(curvePublishers.ToList(), curveGroupIds, publisherIds, curveSource, searchText);
            
        _viewModel.CurveGroupFilterText = curveGroupFilterText;
        _viewModel.PublisherFilterText = publisherFilterText;
        _viewModel.CurveSourceFilterText = curveSourceFilterText;
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        // Only an explicit Dispose disposes the injected filter services; the finalizer path only
        // sets the flag.
        if (disposing)
        {
            PublisherFilter?.Dispose();
            CurveGroupFilter?.Dispose();
            CurveSourceFilter?.Dispose();
        }

        _disposed = true;
    }
}
