// Stand-in for the DJMJ property injection library: the factory a rewritten registration uses; it builds the
// implementation through its constructor and then sets its [Inject] properties.
using Microsoft.Extensions.DependencyInjection;

namespace DJMJ.Extensions.DependencyInjection.Property.Library
{
    internal sealed class InjectingFactory
    {
        private readonly Type _implementationType;

        public InjectingFactory(Type implementationType)
        {
            _implementationType = implementationType;
        }

        public object Create(IServiceProvider provider)
        {
            var instance = ActivatorUtilities.CreateInstance(provider, _implementationType);
            PropertyInjector.Inject(provider, instance);
            return instance;
        }
    }
}
