/*
 * Contract that updates EFP children from an EFP narrative parent view model across a read-only
 * collection of daily price rows.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;

public interface IEfpUpdateChildrenFromParentService
{
    void UpdateEfpChildrenFromParent(EfpNarrativeViewModel parent, IReadOnlyCollection<DailyPriceRowViewModel> dailyPriceRows);
}
