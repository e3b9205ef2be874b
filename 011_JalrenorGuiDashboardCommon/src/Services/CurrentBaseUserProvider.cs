using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services;

/// <summary>
/// The signed-in user as the curve control service has it: its snapshot (null until log-on) and its stream.
/// </summary>
public class CurrentBaseUserProvider : ICurrentBaseUserProvider
{
    private readonly ICurveControlService _curveControlService;

    public CurrentBaseUserProvider(ICurveControlService curveControlService)
    {
        _curveControlService = curveControlService;
    }

    public User CurrentBaseUser => _curveControlService.CurrentUserSnapshot;

    public IObservable<User> GetCurrentBaseUser() => _curveControlService.CurrentUser;
}
