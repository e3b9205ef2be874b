/*
 * Supplies the tenor premium for one curve under whichever publisher is current. Each publisher id
 * that arrives starts a new search over the curve control service's premium lists, and the search
 * for the previous publisher is dropped. When no premium matches, a placeholder premium is emitted
 * so subscribers still get a value.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;

using System;
using System.Reactive.Linq;

using ILogger = ServiceContracts.ILogger;

class PublisherTenorPremiumProvider : IPublisherTenorPremiumProvider
{
    public PublisherTenorPremiumProvider(ICurveControlService curveControlService, ServiceContracts.ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        _curveControlService = curveControlService;
    }

    public IObservable<PublisherTenorPremium> GetCurrentPublisherTenorPremium(int curveId, IObservable<int> publisherId)
    {
        _log.Info($"SubscribeCurrentPublisherTenorPremium : curveId [{curveId}]");

        // Switch unsubscribes from the previous publisher's premiums as soon as a new publisher id
        // arrives.
        return publisherId.Select(pid =>
        {
            return GetPublishersTenorPremiumOrDefault(curveId, pid);
        }).Switch();
    }

    private IObservable<PublisherTenorPremium> GetPublishersTenorPremiumOrDefault(int curveId, int publisherId)
    {
        // Every non-null premiums list that is published is searched again, so a matching premium
        // is emitted again on each update, even if it has not changed.
        return _curveControlService
            .PublisherTenorPremiums
            .Where(premiums => premiums is not null)
            .Select(premiums =>
            {
                var publisherTenorPremium = premiums
                    .Find(p => p.PriceCurveId == curveId && p.PublisherId == publisherId);

                var foundMessage = publisherTenorPremium != null ? $"PremiumId [{publisherTenorPremium.Id}]" : "Not Found";

                _log.Info($"PublisherTenorPremium : CurveId [{curveId}], PublisherId [{publisherId}], {foundMessage} ");

                // The placeholder has id 0 and no tenor premiums, and it carries the requested
                // curve and publisher ids.
                return publisherTenorPremium ?? new PublisherTenorPremium(0, curveId, publisherId, Array.Empty<TenorPremium>());
            });
    }

    private readonly ICurveControlService _curveControlService;

    private readonly ILogger _log;
}
