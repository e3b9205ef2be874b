// Stand-in for the DevExpress MVVM Behavior<T>: attaching sets AssociatedObject and calls OnAttached;
// detaching calls OnDetaching and then lets go of the object.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior<T> : Freezable, IAttachedObject where T : DependencyObject
    {
        public T AssociatedObject { get; private set; } = null!;

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null!;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
    }
}
