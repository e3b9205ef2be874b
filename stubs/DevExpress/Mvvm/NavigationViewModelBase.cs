// Stand-in for the DevExpress MVVM NavigationViewModelBase: keeps property values in a store keyed by
// the property named in the expression and raises PropertyChanged (through BindableBase) when a value
// changes; holds the services view behaviors register for it.
using System.Linq.Expressions;

namespace DevExpress.Mvvm
{
    public abstract class NavigationViewModelBase : BindableBase
    {
        private readonly Dictionary<string, object?> _values = new();
        private readonly Dictionary<Type, object> _services = new();

        /// <summary>
        /// Gives the service a view behavior registered for this view model (e.g. a frame's navigation
        /// service), or null while none is.
        /// </summary>
        protected T GetService<T>() where T : class =>
            _services.TryGetValue(typeof(T), out var service) ? (T)service : null!;

        internal void RegisterService(Type serviceType, object service) => _services[serviceType] = service;

        protected T GetProperty<T>(Expression<Func<T>> expression) =>
            _values.TryGetValue(GetPropertyName(expression), out var value) ? (T)value! : default!;

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value)
        {
            if (EqualityComparer<T>.Default.Equals(GetProperty(expression), value))
            {
                return false;
            }

            var name = GetPropertyName(expression);
            _values[name] = value;
            RaisePropertyChanged(name);
            return true;
        }

        private static string GetPropertyName<T>(Expression<Func<T>> expression) =>
            ((MemberExpression)expression.Body).Member.Name;
    }
}
