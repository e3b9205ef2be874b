/*
 * Builds a price curve premium for saving from the fees view model and the volume and validity row
 * view models.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPriceCurvePremiumBuilder
{
    /// <summary>
    /// Takes the premium id and the curve id alongside the current editor row lists.
    /// </summary>
    PriceCurvePremium GetPriceCurvePremium(int id,
        int curveId,
        PriceCurveFeesViewModel priceCurveFeesViewModel,
        IList<VolumePremiumItemViewModel> volumePremiumRows,
        IList<ValidityPremiumItemViewModel> validityPremiumRows);
}
