/*
 * Product definition variant of the shared admin update service; all behaviour is inherited, and
 * the constructor only hands the admin API client and logger factory to the base.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

public class ProductDefinitionActionService : AdminUpdateService<ProductDefinition>, IProductDefinitionActionService
{
    public ProductDefinitionActionService
    (
        IAdminApiServiceClient adminApiServiceClient,
        ILoggerFactory loggerFactory
    ) : base(adminApiServiceClient, loggerFactory)
    {
    }
}
