/*
 * Builds the ordered row list for the curve settings grid. Row view models from the provider are
 * split by publisher type. Price curve rows are linked into parent and child groups through
 * ParentCurveDefinitionId, then ordered so each parent is directly followed by its children. FX
 * rows are appended at the end.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.GridBuilder
{
	internal class CurveSettingsGridBuilder : ICurveSettingsGridBuilder
	{
		private readonly ICurvePublisherViewModelProvider _curvePublisherViewModelProvider;

		public CurveSettingsGridBuilder(ICurvePublisherViewModelProvider curvePublisherViewModelProvider)
		{
			_curvePublisherViewModelProvider = curvePublisherViewModelProvider;
		}

		public List<CurvePublisherViewModel> GetCurvePublishers(IList<PriceCurveSetting> priceCurveSettings, IList<FxCurveSetting> fxCurveSettings,
			IList<PriceCurveDefinition> priceCurveDefinitions, IList<ManualCurveDefinition<MonthlyTenor>> monthlyCurveDefinitions,
			IList<ManualCurveDefinition<DailyTenor>> dailyCurveDefinitions, IList<FxCurveDefinition> fxCurveDefinitions, CurveGroup fxCurveGroup)
		{
			var curvePublishers = _curvePublisherViewModelProvider.GenerateCurvePublisherViewModels(priceCurveSettings, fxCurveSettings, priceCurveDefinitions,
				monthlyCurveDefinitions, dailyCurveDefinitions, fxCurveDefinitions, fxCurveGroup.Id);
			List<CurvePublisherViewModel> priceCurvePublishers = curvePublishers.Where(cp => cp.PublisherType == CurvePublisherType.PriceCurve).ToList();
			List<CurvePublisherViewModel> fxCurvePublishers = curvePublishers.Where(cp => cp.PublisherType == CurvePublisherType.FxCurve).ToList();
			// Must run before ordering, which relies on the IsChild and IsParent flags set here.
			UpdateParentChildCurvePublishers(priceCurvePublishers);
			List<CurvePublisherViewModel> orderedCurvePublishers = OrderParentChildCurvePublishers(priceCurvePublishers);
			orderedCurvePublishers.AddRange(fxCurvePublishers);

			return orderedCurvePublishers;
		}

		/// <summary>
		/// Rows sharing a ParentCurveDefinitionId form one group, and all of them are marked
		/// IsChild. The row whose PriceCurveId equals that id becomes the parent and receives the
		/// group as Children. If no such row exists, the children stay flagged without a parent.
		/// </summary>
		private static void UpdateParentChildCurvePublishers(IReadOnlyCollection<CurvePublisherViewModel> curvePublishers)
		{
			curvePublishers.Where(cp => cp.PublicationDetails().ParentCurveDefinitionId != null)
				.GroupBy(cp => cp.PublicationDetails().ParentCurveDefinitionId).ToList().ForEach(grouping =>
				{
					foreach (var child in grouping)
					{
						child.IsChild = true;
					}

					var parent = curvePublishers.FirstOrDefault(cp => cp.PublicationDetails().PriceCurveId == grouping.Key);

					if (parent == null)
					{
						return;
					}

					parent.IsParent = true;
					parent.PublicationDetails().Children = grouping.ToList();
				});
		}

		/// <summary>
		/// Keeps input order: for rows A (parent), C (plain) and B (child of A), the result is A,
		/// B, C. A child row is added only after its parent, so children whose parent is not in the
		/// list are left out.
		/// </summary>
		private static List<CurvePublisherViewModel> OrderParentChildCurvePublishers(IReadOnlyCollection<CurvePublisherViewModel> curvePublishers)
		{
			var orderedList = new List<CurvePublisherViewModel>();
			var parents = curvePublishers.Where(cp => !cp.IsChild).ToList();
			var children = curvePublishers.Where(cp => cp.IsChild).ToList();

			parents.ForEach(curvePublisher =>
			{
				orderedList.Add(curvePublisher);

				if (!curvePublisher.IsParent)
				{
					return;
				}

				var curveChildren = children.Where(c => c.PublicationDetails().ParentCurveDefinitionId
				                                        == curvePublisher.PublicationDetails().PriceCurveId).ToList();

				orderedList.AddRange(curveChildren);
			});

			return orderedList;
		}
	}
}
