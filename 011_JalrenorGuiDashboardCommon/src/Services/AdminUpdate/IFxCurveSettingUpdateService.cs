/*
 * Injection key for the FxCurveSetting admin update service, implemented by
 * FxCurveSettingUpdateService.
 */
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

public interface IFxCurveSettingUpdateService : IAdminUpdateService<FxCurveSetting>;
