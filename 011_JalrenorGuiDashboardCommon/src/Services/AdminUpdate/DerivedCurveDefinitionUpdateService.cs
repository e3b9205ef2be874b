using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to DerivedCurveDefinition so it can be injected through IDerivedCurveDefinitionUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class DerivedCurveDefinitionUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<DerivedCurveDefinition>(adminApiServiceClient, loggerFactory), IDerivedCurveDefinitionUpdateService;
