/*
 * Writes incoming data into the manual-override part of price cells: which cells use a chat price,
 * their mid prices from a manual curve, and their anchor flags and tooltips. Each override write
 * happens inside an UpdateGuardSection built on the model's SubscribeUpdates setter, and the guard
 * is disposed when that cell's update ends. Quarterly and annual chat cells also pass through the
 * tenor dependency service.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.ChatPrice;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate
{
    internal class ManualCellUpdateService : IManualCellUpdateService
    {
        private readonly IChatPriceTenorDependencyService _chatPriceTenorDependencyService;

        public ManualCellUpdateService(IChatPriceTenorDependencyService chatPriceTenorDependencyService)
        {
            _chatPriceTenorDependencyService = chatPriceTenorDependencyService;
        }

        public void UpdateManualCellsFromUserChatTenors(List<PriceCellViewModel> priceCells, List<ITenor> tenors)
        {
            priceCells.ForEach(priceCell =>
            {                
                using var _ = new UpdateGuardSection(value => priceCell.ManualOverride.Model().SubscribeUpdates = value, true);
                // A cell uses the chat price when any tenor in the list has the same Key as the
                // cell's tenor, so an empty list turns chat off for every cell.
                priceCell.ManualOverride.UseChatPrice = tenors.Exists(t => t.Key == priceCell.PriceCellInfo().Tenor.Key);

                // When Chat, we need to update dependencies as well
                if (priceCell.PriceCellInfo().TenorType is RowTenorType.Quarterly or RowTenorType.Annual)
                {
                    _chatPriceTenorDependencyService.UpdateDependencies(priceCells, priceCell);
                }
            });
        }

        public void UpdateManualCellsFromPriceCurve(IList<PriceCellViewModel> priceCells, ManualCurveDefinition<MonthlyTenor> manualCurve)
        {
            // Curve points are keyed by tenor value, so two overrides with the same tenor value
            // make ToDictionary throw.
            var curvePointsLookup = manualCurve.Overrides.ToDictionary(cp => cp.Tenor.GetTenorValue());
            // A cell that is in edit is skipped unless it uses a chat price, so a value the user
            // is typing survives a curve refresh, while chat-driven cells still refresh.
            var editableManualOverridePriceCells = priceCells.Where(priceCell => !priceCell.ManualOverride.Model().IsInEdit || priceCell.ManualOverride.UseChatPrice).ToList();
            
            editableManualOverridePriceCells.ForEach(priceCell =>
            {
                UpdateManualOverride(priceCell.ManualOverride, curvePointsLookup, priceCell.PriceCellInfo().TenorValue);
            });
        }

        private static void UpdateManualOverride(ManualOverrideViewModel manualOverride, IReadOnlyDictionary<int, CurvePoint<MonthlyTenor>> curvePointsLookup, int tenorValue)
        {
            using var _ = new UpdateGuardSection(value => manualOverride.Model().SubscribeUpdates = value, true);

            // Any pending manual price is dropped first, so after this call the cell shows only
            // server data.
            manualOverride.Model().MidPriceManual = null;
            manualOverride.HasManualChange = false;

            // If the cell is in edit mode, then we should not reset the plus/minus (CurveOverridesChanged) state.
            // This prevents automatically switching to the curve editor when the override auto refresh from the chat panel
            if (!manualOverride.Model().IsInEdit)
            {
                manualOverride.CurveOverridesChanged = false;
            }

            // A cell whose tenor has no curve point has its mid price, server price and tooltip
            // cleared rather than left showing older values.
            if (!curvePointsLookup.TryGetValue(tenorValue, out var curvePoint))
            {
                manualOverride.MidPrice = null;
                manualOverride.Model().MidPriceServer = null;
                manualOverride.ToolTip = null;
                return;
            }
            
            manualOverride.MidPrice = Convert.ToDecimal(curvePoint.Value, CultureInfo.InvariantCulture);
            manualOverride.Model().MidPriceServer = Convert.ToDecimal(curvePoint.Value, CultureInfo.InvariantCulture);
        }

        public void UpdateManualCellsFromAnchorPoints(IReadOnlyList<PriceCellViewModel> priceCells, List<AnchorPointDefinition> anchorPoints)
        {
            // Groups curve names by tenor. For example, anchors A and B on the same tenor give
            // that tenor's cell the tooltip "A" and "B" on separate lines.
            var lookup = new Dictionary<MonthlyTenor, List<string>>();
            anchorPoints.ForEach(anchor =>
            {
                if (!lookup.TryGetValue(anchor.Tenor, out var tooltipParts))
                {
                    lookup.Add(anchor.Tenor, new List<string> { anchor.CurveName });
                    return;
                }

                tooltipParts.Add(anchor.CurveName);
            });


            foreach (var priceCell in priceCells)
            {
                // Cells with no monthly tenor, or with no anchor on their tenor, are reset to
                // non-anchor with no tooltip, so an earlier anchor state is cleared.
                if (priceCell.PriceCellInfo().MonthlyTenor is { } tenor &&
                    lookup.TryGetValue(tenor, out var tooltip))
                {
                    priceCell.ManualOverride.IsAnchor = true;
                    priceCell.ManualOverride.ToolTip = string.Join(Environment.NewLine, tooltip);
                }
                else
                {
                    priceCell.ManualOverride.IsAnchor = false;
                    priceCell.ManualOverride.ToolTip = null;
                }
            }
        }
    }
}
