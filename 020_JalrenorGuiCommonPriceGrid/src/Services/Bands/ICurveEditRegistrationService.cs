using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

/// <summary>
/// Tells the rest of the dashboard which curves have unsaved edits in a band.
/// </summary>
public interface ICurveEditRegistrationService
{
    void RegisterCurve(ICanUndoChanges band, int curveId);

    void UnRegisterCurve(int curveId);
}
