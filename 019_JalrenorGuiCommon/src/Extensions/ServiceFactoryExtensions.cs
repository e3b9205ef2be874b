using Jalrenor.Gui.Common.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Common.Extensions;

public static class ServiceFactoryExtensions
{
    /// <summary>
    /// Registers <see cref="IServiceFactory{TService}"/>, whose Create() builds a new TImpl from the
    /// container and sets its [Inject] properties.
    /// </summary>
    public static IServiceCollection AddFactory<TService, TImpl>(this IServiceCollection services)
        where TService : class
        where TImpl : class, TService
    {
        return services.AddSingleton<IServiceFactory<TService>, ServiceFactory<TService, TImpl>>();
    }
}
