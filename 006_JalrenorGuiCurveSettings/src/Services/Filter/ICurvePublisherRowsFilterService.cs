/*
 * Applies a filter to the given publisher rows by selected curve groups, publisher ids, curve
 * source and search text; it returns nothing.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Filter;

public interface ICurvePublisherRowsFilterService
{
    void FilterCurvePublisherRows(IList<CurvePublisherViewModel> curvePublishers,
                                  ICollection<int> curveGroupIds,
                                  ICollection<int> publisherIds,
                                  CurveSource curveSource,
                                  string searchText);
}
