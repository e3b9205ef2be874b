/*
 * Contract that updates FX curve settings from the grid's publisher rows on behalf of a given
 * user.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

public interface IFxCurveSettingsGridUpdateService
{
    void UpdateFxCurveSettings(IList<CurvePublisherViewModel> curvePublishers, IList<FxCurveSetting> fxCurveSettings, User user);
}
