/*
 * Reverts every cell that has a manual change by setting its override mid price back to the server
 * mid price held in its model.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.ManualOverrides
{
    internal class ManualOverridesResetService : IManualOverridesResetService
    {
        public void ResetOverrides(List<PriceCellViewModel> priceCells)
        {
            // The set of changed overrides is collected into a list first, then modified.
            var modifiedManualOverrides = priceCells.Where(cell => cell.ManualOverride.HasManualChange).Select(cell => cell.ManualOverride).ToList();
            foreach(var modifiedManualOverride in modifiedManualOverrides) 
            { 
                modifiedManualOverride.MidPrice = modifiedManualOverride.Model().MidPriceServer;
            }
        }
    }
}
