/*
 * Pushes a batch of price curve settings into the matching rows of the curve publisher grid. Each
 * setting is matched to the first row whose publication details carry the same price curve id.
 * Settings with no matching row are logged as warnings and skipped, and matched rows are updated
 * with their update subscription switched off.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings.Services;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.DataContracts;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

internal class CurveSettingsGridUpdateService : ICurveSettingsGridUpdateService
{
    private readonly ICurveControlService _curveControlService;
    private readonly ICurvePublisherViewModelUpdateService _viewModelUpdateService;
    private readonly ILogger _log;

    public CurveSettingsGridUpdateService(ICurveControlService curveControlService, ICurvePublisherViewModelUpdateService viewModelUpdateService, ILoggerFactory loggerFactory)
    {
        this._curveControlService = curveControlService;
        this._viewModelUpdateService = viewModelUpdateService;
        this._log = loggerFactory.Create(GetType().Name);
    }

    public void UpdateCurveSettings(
        IList<CurvePublisherViewModel> curvePublishers, 
        IList<DataContracts.Curve.PriceCurveSetting> priceCurveSettings,
        User user)
    {
        foreach (var curveSetting in priceCurveSettings)
        {
            // Only the first row with a matching curve id is updated; later rows sharing that id
            // are left untouched.
            var priceCurvePublisher = curvePublishers.FirstOrDefault(cp => cp.PublicationDetails().PriceCurveId == curveSetting.PriceCurveDefinitionId);

            if (priceCurvePublisher == null)
            {
                _log.Warn($"No Matching CurvePublisher Row found for CurveSetting {curveSetting.PriceCurveDefinitionId}");
                continue;
            }

            // The context sets SubscribeUpdates to false on the row and sets it back to true when
            // disposed, so updates stay off for the whole call and are switched back on even if
            // the update throws.
            using (new SubscribeUpdatesTransactionContext(priceCurvePublisher))
            {
                // A fresh users snapshot is taken for every matched setting rather than once per
                // batch.
                _viewModelUpdateService.UpdateViewModelFromPriceCurve(priceCurvePublisher, user.Id, curveSetting, _curveControlService.GetUsersSnapshot().ToList());
            }
        }
    }
}
