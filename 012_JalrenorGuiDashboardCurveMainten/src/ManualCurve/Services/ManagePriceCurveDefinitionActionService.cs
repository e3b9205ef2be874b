/*
 * Sends ManagePriceCurveDefinitionAction requests through the admin API action base, adding no
 * behaviour of its own.
 */
namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services
{
    using Jalrenor.DataContracts.AdminActions;
    using Jalrenor.Gui.Common.Services;
    using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class ManagePriceCurveDefinitionActionService : AdminApiActionService<ManagePriceCurveDefinitionAction>, IManagePriceCurveDefinitionActionService
    {
        /// <summary>
        /// The client is only handed to the base class.
        /// </summary>
        public ManagePriceCurveDefinitionActionService(IAdminApiServiceClient adminApiServiceClient) : base(adminApiServiceClient)
        {
        }
    }
}
