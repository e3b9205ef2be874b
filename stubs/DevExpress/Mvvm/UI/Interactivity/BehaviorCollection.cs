// Stand-in for the DevExpress MVVM BehaviorCollection: the behaviors of one element, attached to it as they
// are added and detached as they are removed. Being a freezable collection held by the element, its
// behaviors take the element's DataContext for their bindings.
using System.Collections.Specialized;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public class BehaviorCollection : FreezableCollection<Freezable>
    {
        private readonly DependencyObject? _owner;

        public BehaviorCollection()
        {
        }

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (IAttachedObject behavior in e.OldItems ?? Array.Empty<object>())
            {
                behavior.Detach();
            }

            foreach (IAttachedObject behavior in e.NewItems ?? Array.Empty<object>())
            {
                behavior.Attach(_owner!);
            }
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }
}
