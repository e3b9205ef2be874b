/*
 * Injection key for the DerivedCurveDefinition admin update service, implemented by
 * DerivedCurveDefinitionUpdateService.
 */
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

public interface IDerivedCurveDefinitionUpdateService : IAdminUpdateService<DerivedCurveDefinition>;
