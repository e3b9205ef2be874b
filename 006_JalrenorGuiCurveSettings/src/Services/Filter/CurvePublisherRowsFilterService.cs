/*
 * Marks which curve publisher rows pass the grid filter by setting IsInFilter on each row, then
 * widens the result so parent and child rows stay together. A row is kept only if its curve group
 * and current publisher are in the given id sets, its name contains the search text, and its
 * source and visibility match. ShowParentsWithChildren must run after every row has been tested,
 * since it reads the flags just set.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Filter
{
	internal class CurvePublisherRowsFilterService : ICurvePublisherRowsFilterService
	{
		public void FilterCurvePublisherRows(IList<CurvePublisherViewModel> curvePublishers, ICollection<int> curveGroupIds, ICollection<int> publisherIds,
			CurveSource curveSource, string searchText)
		{
			foreach (var curvePublisher in curvePublishers)
			{
				SetIsInFilter(curvePublisher, curveGroupIds, publisherIds, curveSource, searchText);
			}

			// Runs after the loop because it depends on every row's flag, including children that
			// come later in the list.
			ShowParentsWithChildren(curvePublishers);
		}

		private static void SetIsInFilter(CurvePublisherViewModel curvePublisher, ICollection<int> curveGroupIds,
			ICollection<int> publisherIds, CurveSource curveSource, string searchText)
		{
			if (!curveGroupIds.Contains(curvePublisher.PublicationDetails().CurveGroupId))
			{
				curvePublisher.IsInFilter = false;
				return;
			}

			if (!publisherIds.Contains(curvePublisher.PublicationDetails().CurrentPublisherId))
			{
				curvePublisher.IsInFilter = false;
				return;
			}

			// A null or empty search text matches every name; otherwise the match ignores case, so
			// "brent" finds "Brent M1".
			if (!string.IsNullOrEmpty(searchText) && !curvePublisher.PriceCurveName.Contains(searchText,
				System.StringComparison.InvariantCultureIgnoreCase))
			{
				curvePublisher.IsInFilter = false;
				return;
			}

			// When a specific source is chosen, the row must also match that source.
			if (curveSource != CurveSource.All)
			{
				var isExternal = curvePublisher.IsExternallySourced;

				curvePublisher.IsInFilter = ( ( isExternal && curveSource == CurveSource.External ) || ( !isExternal && curveSource == CurveSource.Internal ) )
					&& ( curvePublisher.CanSeeIsVisible || curvePublisher.IsVisible );

				return;
			}

			// With CurveSource.All only visibility decides: a row with IsVisible false is still
			// kept when CanSeeIsVisible is true.
			curvePublisher.IsInFilter = curvePublisher.CanSeeIsVisible || curvePublisher.IsVisible;
		}

		private static void ShowParentsWithChildren(IList<CurvePublisherViewModel> curvePublishers)
		{
			// A parent that failed the tests but has at least one matching child is switched on
			// together with all of its children.
			var invisibleParents = curvePublishers.Where(cp => cp.IsParent && !cp.IsInFilter
			                                                               && cp.PublicationDetails().Children.Exists(c => c.IsInFilter));

			foreach (var curvePublisher in invisibleParents)
			{
				curvePublisher.IsInFilter = true;

				curvePublisher.PublicationDetails().Children.ForEach(c => c.IsInFilter = true);
			}

			// Then every child of any parent now in the filter is shown too, so a matching parent
			// never appears without its children.
			var invisibleChildren = curvePublishers.Where(cp => cp.IsParent && cp.IsInFilter)
				.Select(cp => cp.PublicationDetails().Children)
				.SelectMany(child => child)
				.Where(child => !child.IsInFilter);

			foreach (var child in invisibleChildren)
			{
				child.IsInFilter = true;
			}
		}
	}
}
