// Stand-in for the ServiceCollection.Extensions.Modules library: a module groups registrations.
using Microsoft.Extensions.DependencyInjection;

namespace ServiceCollection.Extensions.Modules
{
    public abstract class Module
    {
        protected virtual void Load(IServiceCollection services)
        {
        }

        internal void LoadInto(IServiceCollection services) => Load(services);
    }
}
