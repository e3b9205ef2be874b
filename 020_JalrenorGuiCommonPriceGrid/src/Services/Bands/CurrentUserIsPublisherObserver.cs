/*
 * Reports whether the current user publishes a curve by pairing the current user with the curve's
 * publication setting.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

internal sealed class CurrentUserIsPublisherObserver : ICurrentUserIsPublisherObserver
{
    private readonly ICurveControlService _curveControlService;
    private readonly IPriceCurveSettingObserver _priceCurveSettingObserver;

    public CurrentUserIsPublisherObserver(ICurveControlService curveControlService, IPriceCurveSettingObserver priceCurveSettingObserver)
    {
        _curveControlService = curveControlService;
        _priceCurveSettingObserver = priceCurveSettingObserver;
    }

    public IObservable<bool> Observe(int curveId)
    {
        // CombineLatest emits nothing until a non-null user and a setting value have both arrived.
        // A null setting, meaning the curve has no setting, gives false. DistinctUntilChanged
        // drops repeats, such as a new setting with the same publisher.
        return _curveControlService.CurrentUser
            .Where(user => user != null)
            .CombineLatest(_priceCurveSettingObserver.Observe(curveId), (user, setting) => setting != null && setting.PublisherId == user.Id)
            .DistinctUntilChanged();
    }
}
