/*
 * Turns the streams of one manual curve into refresh instructions for the daily price grid. The
 * current user selects the publication, and the publication's publisher selects the premium. The
 * injected calculator holds the snapshot of the last emitted data, and each subscription keeps its
 * own last publication and date. Per emission, the rebuild-or-calculate decision must run before
 * StoreSnapshot, or the calculator would compare the new data with itself.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

internal class DailyPriceDataRefreshService : IDailyPriceDataRefreshService
{
    private readonly IDailyCurveDefinitionProvider _dailyCurveDefinitionProvider;
    private readonly IPublisherTenorPremiumProvider _publisherTenorPremiumProvider;
    private readonly IPublicationChangedObserver _publicationChangedObserver;
    private readonly IDataRefreshActionCalculator _dataRefreshActionCalculator;
    private readonly ICurveControlService _curveControlService;
    private readonly ISystemDateProvider _systemDateProvider;

    public DailyPriceDataRefreshService(
        IDailyCurveDefinitionProvider dailyCurveDefinitionProvider,
        IPublisherTenorPremiumProvider publisherTenorPremiumProvider,
        IPublicationChangedObserver publicationChangedObserver,
        IDataRefreshActionCalculator dataRefreshActionCalculator,
        ICurveControlService curveControlService,
        ISystemDateProvider systemDateProvider)
    {
        _dailyCurveDefinitionProvider = dailyCurveDefinitionProvider;
        _publisherTenorPremiumProvider = publisherTenorPremiumProvider;
        _publicationChangedObserver = publicationChangedObserver;
        _dataRefreshActionCalculator = dataRefreshActionCalculator;
        _curveControlService = curveControlService;
        _systemDateProvider = systemDateProvider;
    }

    /// <summary>
    /// Emits once the definition, the current publisher's premium, the publication and the date are
    /// all known, then on every change of any of them. The first emission of each subscription, and
    /// any after a change of publication or date, is a rebuild; otherwise the calculator decides.
    /// </summary>
    public IObservable<DailyPriceDataRefreshArgs> RefreshPriceGrid(int manualCurveId) =>
        Observable.Defer(() =>
        {
            // Kept inside Defer so every subscription starts with null state, which makes its
            // first emission a rebuild.
            PublicationChangedArgs? lastPublication = null;
            DateTime? lastDate = null;

            // DistinctUntilChanged keeps a repeated user id from resubscribing. Switch drops the
            // previous user's publication stream when the id changes.
            var publication = _curveControlService.CurrentUser
                .Select(user => user.Id)
                .DistinctUntilChanged()
                .Select(userId => _publicationChangedObserver.PublicationChanged(manualCurveId, userId))
                .Switch();

            // The premium stream follows the publisher of the current publication and ignores
            // repeats of the same publisher.
            var premium = _publisherTenorPremiumProvider.GetCurrentPublisherTenorPremium(
                manualCurveId,
                publication.Select(p => p.PublisherId).DistinctUntilChanged());

            // Null dates are skipped and the time of day is dropped, so a new value later in the
            // same day emits nothing.
            var systemDate = _systemDateProvider.SystemDate
                .Where(date => date.HasValue)
                .Select(date => date!.Value.Date)
                .DistinctUntilChanged();

            return _dailyCurveDefinitionProvider.GetDailyCurveDefinition(manualCurveId)
                .CombineLatest(premium, publication, systemDate, (definition, tenorPremium, publicationArgs, date) =>
                {
                    // Example: the first emission has null state and rebuilds. A later premium
                    // change with the same publication and date is left to the calculator, which
                    // returns Update only if the rows stay the same.
                    var action = publicationArgs != lastPublication || date != lastDate
                        ? DailyPriceDataRefreshAction.Rebuild
                        : _dataRefreshActionCalculator.CalculateRefreshAction(definition, tenorPremium);

                    // The snapshot is stored on rebuilds too, so the next comparison is against
                    // what was last emitted.
                    _dataRefreshActionCalculator.StoreSnapshot(definition, tenorPremium);
                    lastPublication = publicationArgs;
                    lastDate = date;

                    return new DailyPriceDataRefreshArgs
                    {
                        RefreshAction = action,
                        IsPublisher = publicationArgs.IsPublisher,
                        IsExternallySourced = publicationArgs.IsExternallySourced,
                        DailyCurveDefinition = definition,
                        PublisherTenorPremium = tenorPremium,
                        SystemDate = date
                    };
                });
        });
}
