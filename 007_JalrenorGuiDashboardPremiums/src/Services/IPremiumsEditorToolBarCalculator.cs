/*
 * Links the premiums editor toolbar to the edit permission, the volume and validity row services,
 * and the fees service.
 */
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPremiumsEditorToolBarCalculator :IDisposable
{
    /// <summary>
    /// Takes the two row services separately, one for volume rows and one for validity rows.
    /// </summary>
    void Attach(IPremiumsEditorToolBarService toolBarService, IObservable<bool> canEditPremiums, IPremiumThresholdRowService volumePremiumRowService, IPremiumThresholdRowService validityPremiumRowService, IPriceCurveFeesService priceCurveFeesService);
}
