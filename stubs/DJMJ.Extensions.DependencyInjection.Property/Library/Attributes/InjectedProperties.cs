// Stand-in for the DJMJ property injection library: finds the public settable [Inject] properties of a type.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace DJMJ.Extensions.DependencyInjection.Property.Library.Attributes
{
    internal static class InjectedProperties
    {
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> Cache = new();

        public static PropertyInfo[] Of(Type type) =>
            Cache.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.SetMethod!.IsPublic && p.IsDefined(typeof(InjectAttribute), true))
                .ToArray());
    }
}
