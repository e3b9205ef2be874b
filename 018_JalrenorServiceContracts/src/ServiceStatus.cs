/*
 * Service states for status loggers; Starting is CreateServiceStatusLogger's default.
 */
namespace Jalrenor.ServiceContracts;

public enum ServiceStatus
{
    Starting
}
