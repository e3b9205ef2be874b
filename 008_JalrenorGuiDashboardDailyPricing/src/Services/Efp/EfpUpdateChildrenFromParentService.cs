/*
 * Copies a parent EFP narrative's month and value onto every child row. Tradeable children without
 * a mid price are skipped. Children showing backup values store the parent's month and value as
 * backups. The value is copied only when the parent has a month, so clearing the parent month
 * clears the child month but keeps its value.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;

internal class EfpUpdateChildrenFromParentService : IEfpUpdateChildrenFromParentService
{
    public void UpdateEfpChildrenFromParent(EfpNarrativeViewModel parent, IReadOnlyCollection<DailyPriceRowViewModel> dailyPriceRows)
    {
        foreach (var row in dailyPriceRows.Where(row => row.EfpNarrative.IsChild))
        {
            if (row.ManualPriceCell.IsTradeable)
            {
                if (!row.ManualPriceCell.MidPrice.HasValue)
                {
                    continue;
                }
            }
            if (row.EfpNarrative.ShowBackupValues)
            {
                row.EfpNarrative.EfpMonthBackup = parent.EfpMonthItem?.Tenor;
                row.EfpNarrative.EfpValueBackup = parent.EfpValue;
            }

            row.EfpNarrative.EfpMonthItem = parent.EfpMonthItem;
            if (parent.EfpMonthItem != null)
            {
                row.EfpNarrative.EfpValue = parent.EfpValue;
            }
        }
    }
}
