/*
 * Groups the publisher, curve-group and curve-source filters. After Attach to a curve-settings
 * view model, SubscribeFilters connects them to the given rows and returns a handle that ends that
 * connection.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Filter;

public interface IFilterSubscriptionsService : IDisposable
{
    public void Attach(CurveSettingsViewModel curveSettings);

    IDisposable SubscribeFilters(IEnumerable<CurvePublisherViewModel> curvePublishers);

    IPublisherFilterService PublisherFilter { get; }
    ICurveGroupFilterSelectionService CurveGroupFilter { get; }
    ICurveSourceFilterService CurveSourceFilter { get; }
}
