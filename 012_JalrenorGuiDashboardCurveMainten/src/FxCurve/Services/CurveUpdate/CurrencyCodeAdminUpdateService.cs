/*
 * Binds the generic admin update service to CurrencyCode, so adding or changing currency codes
 * goes through the shared admin API client and the given logger factory.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;

[ExcludeFromCodeCoverage]
public class CurrencyCodeAdminUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<CurrencyCode>(adminApiServiceClient, loggerFactory), ICurrencyCodeAdminUpdateService;
