// Stand-in for the DJMJ property injection library: sets the [Inject] properties of an instance from the provider.
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Microsoft.Extensions.DependencyInjection;

namespace DJMJ.Extensions.DependencyInjection.Property
{
    internal static class PropertyInjector
    {
        public static void Inject(IServiceProvider provider, object instance)
        {
            foreach (var property in InjectedProperties.Of(instance.GetType()))
            {
                property.SetValue(instance, provider.GetRequiredService(property.PropertyType));
            }
        }
    }
}
