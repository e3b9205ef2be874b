/*
 * Contract that updates price curve settings from the grid's publisher rows on behalf of a given
 * user.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

public interface ICurveSettingsGridUpdateService
{
    void UpdateCurveSettings(IList<CurvePublisherViewModel> curvePublishers, IList<PriceCurveSetting> priceCurveSettings, User user);
}
