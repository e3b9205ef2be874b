/*
 * Separate admin update service type for CurrencyCode, so currency codes get their own injection.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;

public interface ICurrencyCodeAdminUpdateService : IAdminUpdateService<CurrencyCode>
{
}
