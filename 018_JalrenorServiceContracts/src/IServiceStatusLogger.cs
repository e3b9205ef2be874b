namespace Jalrenor.ServiceContracts;

/// <summary>A logger that also reports the status of the service it logs for (backend services only).</summary>
public interface IServiceStatusLogger : ILogger
{
}
