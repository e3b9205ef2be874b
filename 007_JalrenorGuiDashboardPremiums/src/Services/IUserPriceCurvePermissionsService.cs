/*
 * Supplies the price curve definitions visible to the user, and whether a given curve may be
 * edited.
 */
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IUserPriceCurvePermissionsService
{
    IObservable<List<PriceCurveDefinition>> GetUserPriceCurveDefinitions();
    /// <summary>
    /// Answers synchronously by curve id, unlike the observable definitions query.
    /// </summary>
    bool GetUserCanEditCurve(int curveId);
}
