/*
 * Sets premium-related flags on curve publisher rows from a map of tenor premiums. The map is
 * keyed first by price curve id, then by an id that is checked against both the user and the row's
 * original publisher.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate
{
	internal class TenorPremiumsGridUpdateService : ITenorPremiumsGridUpdateService
	{
		private readonly ILogger _log;

		public TenorPremiumsGridUpdateService(ILoggerFactory loggerFactory)
		{
			_log = loggerFactory.Create(GetType().Name);
		}

		public void UpdateTenorPremiums(IList<CurvePublisherViewModel> curvePublishers, IReadOnlyDictionary<int, Dictionary<int, PublisherTenorPremium>> publisherTenorPremiums, int userId)
		{
			foreach (var kvp in publisherTenorPremiums)
			{
				var curvePublisher = curvePublishers.FirstOrDefault(cp => cp.PublicationDetails().PriceCurveId == kvp.Key);

				if (curvePublisher == null)
				{
					// Premiums for a curve with no matching row are logged and skipped.
					_log.Warn($"No Matching CurvePublisher Row found for PublisherTenorPremiums {kvp.Key}");
					continue;
				}

				UpdateCurvePublisher(curvePublisher, kvp.Value, userId);
			}
		}

		private static void UpdateCurvePublisher(CurvePublisherViewModel curvePublisher, IReadOnlyDictionary<int, PublisherTenorPremium> publisherTenorPremiums, int userId)
		{
			var hasUserId = publisherTenorPremiums.ContainsKey(userId);
			var hasPublisherId = publisherTenorPremiums.ContainsKey(curvePublisher.PublicationDetails().OriginalPriceCurvePublisherId);

			curvePublisher.PublicationDetails().UserHasPremiums = hasUserId;
			curvePublisher.PublicationDetails().PublisherHasPremiums = hasPublisherId;

			curvePublisher.InheritMargins = hasPublisherId;
			// Margins are inherited when the original publisher has premiums, and are editable
			// only when the user has them too. For a map with keys {7, 12}, user 7 and publisher
			// 12 give both true, while user 5 gives inherit true and edit false.
			curvePublisher.CanEditInheritMargins = hasUserId && hasPublisherId;
		}
	}
}
