/*
 * Turns a flat list of user markets into a two-level tree for the markets filter. Markets are
 * grouped by curve group, using CurveGroupIdComparer for equality, and the groups are ordered by a
 * fixed id sequence. Inside each group, markets are grouped again by curve region and ordered with
 * CurveRegionComparer. Each region becomes a CurveRegionFilterItemCollection, taken from a
 * controller made by the injected ServiceFactory, which gets a header and a list of items. Those
 * items are ordered so that each live outright is followed by its dependants. ServiceFactory must
 * be set before GetCurveGroupRegions runs, because every region calls it.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.Comparers;
using Jalrenor.Gui.Markets.Common.Controllers;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    public class CurveGroupRegionCollectionBuilder : ICurveGroupRegionCollectionBuilder
    {
        private readonly IComparer<CurveGroup> _curveGroupComparer;
        /// <summary>
        /// Curve group ids in the sequence the groups are shown. CurveGroupIdSequenceComparer
        /// decides where ids not in this list go.
        /// </summary>
        private readonly int[] _curveGroupOrder = new int[] { 11, 7, 13, 12, 3, 5, 1, 8, 14, 15 };

        /// <summary>
        /// Filled by injection after construction, so it is still null inside the constructor.
        /// </summary>
        [Inject]
        public IServiceFactory<ICurveRegionFilterItemCollectionController> ServiceFactory { get; set; }

        public CurveGroupRegionCollectionBuilder()
        {
            _curveGroupComparer = new CurveGroupIdSequenceComparer(_curveGroupOrder);
        }

        public List<CurveGroupRegionCollection> GetCurveGroupRegions(IEnumerable<UserMarket> userMarkets)
        {
            // An empty input gives an empty list. Two CurveGroup instances go into one group when
            // CurveGroupIdComparer treats them as equal, even if they are different objects.
            return userMarkets.GroupBy(m => m.CurveGroup, new CurveGroupIdComparer())
                .OrderBy(m => m.Key, _curveGroupComparer)
                .Select(GetCurveGroupRegionCollection)
                .ToList();
        }

        private CurveGroupRegionCollection GetCurveGroupRegionCollection(IGrouping<CurveGroup, UserMarket> grouping)
        {
            var curveGroupRegionCollection = new CurveGroupRegionCollection(grouping.Key);

            // Regions are grouped by the default equality of CurveRegion, unlike the group level,
            // which uses a custom comparer.
            var curveRegionFilterSelectionItems = grouping.GroupBy(g => g.CurveRegion)
                .OrderBy(g => g.Key, new CurveRegionComparer())
                .Select(GetCurveRegionFilterItemCollections)
                .ToList();
            curveGroupRegionCollection.CurveRegionFilters = curveRegionFilterSelectionItems;
            
            return curveGroupRegionCollection;
        }
        
        private CurveRegionFilterItemCollection GetCurveRegionFilterItemCollections(IGrouping<CurveRegion, UserMarket> grouping)
        {
            // Each region gets its own controller, and the collection returned is the one that
            // controller owns.
            var controller = ServiceFactory.Create();

            // The header's name comes from the region's ToString. Its selection state starts null.
            controller.CurveRegionFilterItemCollection.RegionHeader = new CurveRegionFilterHeader(grouping.Key);
            var marketsFilterItems = grouping.Select(GetMarketsFilterItem).ToList();
            // The items are stored already ordered, so the order built by OrderMarketsFilterItems
            // is the order the view shows.
            controller.CurveRegionFilterItemCollection.Items = OrderMarketsFilterItems(marketsFilterItems);

            return controller.CurveRegionFilterItemCollection;
        }

        private static MarketsFilterItem GetMarketsFilterItem(UserMarket userMarket)
        {
            // Copies the market's curve identity and draft state into a definition.
            // MarketsFilterItem later reads IsManual and Name from it.
            var def = new CurveItemDefinition(userMarket.LinkedCurve, userMarket.CurveGroup, userMarket.Name, userMarket.Precision, userMarket.PriceCurveId)
            {
                IsDraft = userMarket.IsDraft,
                PendingCurveId = userMarket.PendingCurveId,
            };

            // IsSelected and OriginalIsSelected both start from the market's selection, which
            // keeps the starting value next to the editable one.
            return new MarketsFilterItem(def)
            {
                CanSelect = userMarket.CanSelect,
                IsSelected = userMarket.IsSelected,
                OriginalIsSelected = userMarket.IsSelected
            };
        }

        /// <summary>
        /// Only items reached from a non-draft outright appear in the result. Example: live A has
        /// LinkedCurve.Id 10 and PendingCurveId 20, manual M has PriceCurveId 10, draft D has
        /// LinkedCurve.Id 20, and draft manual DM has PriceCurveId 20. The result is A, M, D, DM. A
        /// manual or draft item that links to no live outright is left out. Each lookup uses
        /// FirstOrDefault, so only the first match is added.
        /// </summary>
        private static List<MarketsFilterItem> OrderMarketsFilterItems(IList<MarketsFilterItem> unsorted)
        {
            var result = new List<MarketsFilterItem>();

            //add in all outright/manual items first with their linked draft/live dependant item
            var outrights = unsorted.Where(i => !i.IsManual && !i.Definition().IsDraft).OrderBy(i => i.Name);
            // The live outrights are walked in name order, and this fixes the order of the whole
            // result.
            foreach (var liveItem in outrights)
            {
                //add in the outright item
                result.Add(liveItem);

                //having added live item, find any live dependant manual item and add it in
                var liveManualItem = unsorted.FirstOrDefault(i => i.IsManual && i.Definition().PriceCurveId == liveItem.Definition().LinkedCurve.Id);
                if (liveManualItem != null) result.Add(liveManualItem);

                //then add in any pending draft item
                if (liveItem.Definition().PendingCurveId != null)
                {
                    //first out right draft
                    var draftLiveItem = unsorted
                        .FirstOrDefault(i => !i.IsManual && i.Definition().IsDraft && 
                        i.Definition().LinkedCurve.Id == liveItem.Definition().PendingCurveId);

                    if (draftLiveItem != null)
                    {
                        result.Add(draftLiveItem);

                        //then its dependant draft manual item
                        var draftManualItem = unsorted
                            .FirstOrDefault(i => i.IsManual && 
                            i.Definition().IsDraft && i.Definition().PriceCurveId == draftLiveItem.Definition().LinkedCurve.Id);

                        if (draftManualItem != null) result.Add(draftManualItem);
                    }
                }
            }

            return result;
        }
    }
}
