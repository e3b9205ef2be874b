/*
 * Injection key for the DynamicConfiguration admin update service, implemented by
 * DynamicConfigurationUpdateService.
 */
using Jalrenor.DataContracts.Configuration;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

public interface IDynamicConfigurationUpdateService : IAdminUpdateService<DynamicConfiguration>;
