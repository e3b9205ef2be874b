using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Builds TImpl through the container's constructor injection, then sets its [Inject]
/// properties, as the container does for the instances it makes itself.
/// </summary>
public class ServiceFactory<TService, TImpl> : IServiceFactory<TService>
    where TImpl : class, TService
{
    private readonly IServiceProvider _serviceProvider;

    public ServiceFactory(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public TService Create()
    {
        var instance = ActivatorUtilities.CreateInstance<TImpl>(_serviceProvider);
        return _serviceProvider.InjectProperties(instance);
    }
}
