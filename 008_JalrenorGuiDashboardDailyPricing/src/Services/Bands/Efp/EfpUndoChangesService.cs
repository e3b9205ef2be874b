/*
 * Reverts EFP edits on business-day rows to the server values. For each changed narrative it
 * reselects the month item matching the server month and restores the server value. It also
 * refreshes the backups when they are shown, clears the manual overrides and resets HasChanged.
 * Rows that are not business days stay as they are, even when marked changed.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp
{
    internal class EfpUndoChangesService : IEfpUndoChangesService
    {
        public void UndoChanges(IList<DailyPriceRowViewModel> dailyPrices)
        {
            var hasChangesRows = dailyPrices
                .Where(row => row.IsBusinessDay)
                .Where(row => row.EfpNarrative.HasChanged)
                .Select(row => row.EfpNarrative);

            foreach (EfpNarrativeViewModel efp in hasChangesRows)
            {
                // If the server has no month, or no listed item carries the server tenor, the
                // selection becomes null.
                efp.EfpMonthItem = efp.Model().EfpMonthServer is { } efpMonthServer
                    ? efp.EfpMonthItems.FirstOrDefault(i => i.Tenor == efpMonthServer)
                    : null;
                
                efp.EfpValue = efp.Model().EfpValueServer;
                
                // Backups are only touched when shown, so hidden backups keep their earlier
                // values.
                if (efp.ShowBackupValues)
                {
                    efp.EfpMonthBackup = efp.Model().EfpMonthServer;
                    efp.EfpValueBackup = efp.Model().EfpValueServer;
                }
                
                // clear manual values
                efp.Model().EfpMonthManual = null;
                efp.Model().EfpValueManual = null;
                // Clearing HasChanged lets the band's change-tracking subscription recompute
                // HasChanges.
                efp.HasChanged = false;
            }
        }
    }
}
