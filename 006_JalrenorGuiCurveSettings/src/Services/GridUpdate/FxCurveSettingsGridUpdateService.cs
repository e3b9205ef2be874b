/*
 * Applies a batch of FX curve settings to the curve publisher grid. Each setting is matched by FX
 * curve id to the first grid row and passed to the view model update service while that row's
 * updates are suspended.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.ServiceContracts;
using Jalrenor.Gui.CurveSettings.Services;
using Jalrenor.Gui.Common.Services;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

internal class FxCurveSettingsGridUpdateService : IFxCurveSettingsGridUpdateService
{
    private readonly ICurveControlService _curveControlService;
    private readonly ICurvePublisherViewModelUpdateService _viewModelUpdateService;
    private readonly ILogger _log;

    public FxCurveSettingsGridUpdateService(ICurveControlService curveControlService, ICurvePublisherViewModelUpdateService viewModelUpdateService, ILoggerFactory loggerFactory)
    {
        this._log = loggerFactory.Create(GetType().Name);
        this._curveControlService = curveControlService;
        this._viewModelUpdateService = viewModelUpdateService;
    }

    public void UpdateFxCurveSettings(
        IList<CurvePublisherViewModel> curvePublishers,
        IList<DataContracts.Curve.FxCurveSetting> fxCurveSettings,
        User user)
    {
        foreach (var fxCurveSetting in fxCurveSettings)
        {
            // Rows are matched on FxCurveId; a setting whose id no row carries is skipped.
            var fxCurvePublisher = curvePublishers.FirstOrDefault(cp => cp.PublicationDetails().FxCurveId == fxCurveSetting.FxCurveDefinitionId);

            if (fxCurvePublisher == null)
            {
                // Unlike the price curve path, a missing row is logged at Info rather than Warn
                // level.
                _log.Info($"No Matching CurvePublisherViewModel found for CurveSetting {fxCurveSetting.FxCurveDefinitionId}");
                continue;
            }

            // Disposing the context at the end of the block switches SubscribeUpdates back on,
            // even when the update throws; the users snapshot is re-read for each setting.
            using (new SubscribeUpdatesTransactionContext(fxCurvePublisher))
            {
                _viewModelUpdateService.UpdateViewModelFromFxCurve(fxCurvePublisher, user.Id, fxCurveSetting, _curveControlService.GetUsersSnapshot().ToList());
            }
        }
    }
}
