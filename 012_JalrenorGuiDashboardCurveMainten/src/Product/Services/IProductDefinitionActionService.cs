/*
 * Separate admin update service type for ProductDefinition, so product definitions have their own
 * injection.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

public interface IProductDefinitionActionService : IAdminUpdateService<ProductDefinition>
{
}
