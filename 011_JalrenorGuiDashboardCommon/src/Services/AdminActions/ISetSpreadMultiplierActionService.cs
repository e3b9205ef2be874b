/*
 * Injection key for the SetSpreadMultiplier admin action service, implemented by
 * SetSpreadMultiplierActionService.
 */
using Jalrenor.DataContracts.AdminActions;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

public interface ISetSpreadMultiplierActionService : IAdminApiActionService<SetSpreadMultiplier>;
