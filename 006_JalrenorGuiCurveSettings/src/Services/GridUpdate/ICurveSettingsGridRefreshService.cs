/*
 * Contract for a stream of refresh signals for the curve settings grid.
 */
namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

public interface ICurveSettingsGridRefreshService
{
    IObservable<CurveSettingsGridRefreshArgs> CurveSettingsGridRefresh();
}
