/*
 * Operations on lists of EFP narratives for their parents, their children, the children below a
 * given parent, and clearing those links.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;

public interface IEfpCellGroupingService
{
    void UpdateParent(List<EfpNarrativeViewModel> efps);

    void UpdateChildren(List<EfpNarrativeViewModel> efps);

    void UpdateChildrenBelowParent(EfpNarrativeViewModel parent, List<EfpNarrativeViewModel> efps);

    void ClearDependencies(List<EfpNarrativeViewModel> efps);
}
