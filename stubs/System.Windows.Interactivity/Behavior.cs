// Stand-in for the System.Windows.Interactivity Behavior<T>: the base a behavior overrides OnAttached and
// OnDetaching on; the stand-in never attaches one, so AssociatedObject stays unset.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : Freezable where T : DependencyObject
    {
        public T AssociatedObject { get; } = null!;

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
    }
}
