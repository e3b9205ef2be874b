// Stand-in for the ServiceCollection.Extensions.Modules library: registers a module's services.
using Microsoft.Extensions.DependencyInjection;

namespace ServiceCollection.Extensions.Modules
{
    public static class ModuleExtensions
    {
        public static IServiceCollection RegisterModule<T>(this IServiceCollection services) where T : Module, new()
        {
            new T().LoadInto(services);
            return services;
        }
    }
}
