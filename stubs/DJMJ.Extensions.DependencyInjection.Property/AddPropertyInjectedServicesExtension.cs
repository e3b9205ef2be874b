// Stand-in for the DJMJ property injection library: rewrites registrations whose implementation has [Inject]
// properties so the container sets those properties on every instance it creates. Safe to call many times:
// a rewritten registration has a factory and is left alone on later calls.
using DJMJ.Extensions.DependencyInjection.Property;
using DJMJ.Extensions.DependencyInjection.Property.Library;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AddPropertyInjectedServicesExtension
    {
        public static IServiceCollection AddPropertyInjectedServices(this IServiceCollection services)
        {
            for (var i = 0; i < services.Count; i++)
            {
                var descriptor = services[i];
                if (descriptor.IsKeyedService || descriptor.ImplementationType is not { } implementationType
                    || implementationType.ContainsGenericParameters
                    || InjectedProperties.Of(implementationType).Length == 0)
                {
                    continue;
                }

                var factory = new InjectingFactory(implementationType);
                services[i] = new ServiceDescriptor(descriptor.ServiceType, factory.Create, descriptor.Lifetime);
            }

            return services;
        }

        public static T InjectProperties<T>(this IServiceProvider provider, T instance)
        {
            PropertyInjector.Inject(provider, instance!);
            return instance;
        }
    }
}
