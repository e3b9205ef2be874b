namespace Jalrenor.ServiceContracts;

public interface ILoggerFactory
{
    ILogger Create(Type type);
    ILogger Create(string loggerName);
    IServiceStatusLogger CreateServiceStatusLogger(Type type, string statusKey = null!, ServiceStatus initialState = ServiceStatus.Starting);
    IServiceStatusLogger CreateServiceStatusLogger(string loggerName, string statusKey = null!, ServiceStatus initialState = ServiceStatus.Starting);

    /// <summary>Returns a factory for the given instance number of a service.</summary>
    ILoggerFactory SetInstance(int instance);
}
