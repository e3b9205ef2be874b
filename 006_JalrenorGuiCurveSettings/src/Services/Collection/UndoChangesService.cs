/*
 * Reverts each curve publisher view model to its stored curve setting by reloading it through the
 * update service. Price curves reload from the stored price curve setting, and every other
 * publisher type reloads from the fx curve setting. The user id and user list pass through
 * unchanged.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.CurveSettings.Common;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

internal class UndoChangesService : IUndoChangesService
{
    private readonly ICurvePublisherViewModelUpdateService _viewModelUpdateService;

    public UndoChangesService(ICurvePublisherViewModelUpdateService viewModelUpdateService)
    {
        this._viewModelUpdateService = viewModelUpdateService;
    }

    public void UndoChanges(IList<CurvePublisherViewModel> curvePublishers, int userId, IList<User> users)
    {
        foreach (var curvePublisher in curvePublishers)
        {
            // Each reload runs inside a SubscribeUpdatesTransactionContext scoped to that
            // publisher. The context is disposed before the next publisher starts.
            using (new SubscribeUpdatesTransactionContext(curvePublisher))
            {
                if (curvePublisher.PublisherType == CurvePublisherType.PriceCurve)
                {
                    this._viewModelUpdateService.UpdateViewModelFromPriceCurve(
                        curvePublisher,
                        userId,
                        curvePublisher.PublicationDetails().PriceCurveSetting,
                        users);

                    // Skipping the fx reload here still leaves the using block to dispose the
                    // context.
                    continue;
                }

                this._viewModelUpdateService.UpdateViewModelFromFxCurve(
                    curvePublisher,
                    userId,
                    curvePublisher.PublicationDetails().FxCurveSetting,
                    users);
            }
        }
    }
}
