/*
 * Refreshes an existing publisher row view model from either a price or an FX curve setting, given
 * the current user id and the user list.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services;

public interface ICurvePublisherViewModelUpdateService
{
    void UpdateViewModelFromPriceCurve(CurvePublisherViewModel viewModel, int currentUserId, PriceCurveSetting curveSetting, IList<User> users);
    void UpdateViewModelFromFxCurve(CurvePublisherViewModel viewModel, int currentUserId, FxCurveSetting curveSetting, IList<User> users);
}
