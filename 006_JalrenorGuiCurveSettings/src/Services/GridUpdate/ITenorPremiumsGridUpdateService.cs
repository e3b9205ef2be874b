/*
 * Contract that updates tenor premiums from the grid's publisher rows.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

public interface ITenorPremiumsGridUpdateService
{
    /// <summary>
    /// Premiums arrive as a read-only two-level map keyed by integers, and the user is passed only
    /// as an id.
    /// </summary>
    void UpdateTenorPremiums(IList<CurvePublisherViewModel> curvePublishers, IReadOnlyDictionary<int, Dictionary<int, PublisherTenorPremium>> publisherTenorPremiums,
        int userId);
}
