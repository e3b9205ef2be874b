// Stand-in for the DevExpress MVVM LocatorBase: keeps the type registered under each name.
namespace DevExpress.Mvvm.UI
{
    public abstract class LocatorBase
    {
        private readonly Dictionary<string, Type> _types = new();

        public void RegisterType(string name, Type type) => _types[name] = type;

        protected Type ResolveType(string name) =>
            _types.TryGetValue(name, out var type)
                ? type
                : throw new InvalidOperationException($"No view is registered under the name '{name}'.");
    }
}
