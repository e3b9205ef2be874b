// Stand-in for the DevExpress MVVM ViewLocator: one default locator that builds the view type
// registered under a name with its parameterless constructor.
using DevExpress.Mvvm.UI;

namespace DevExpress.Mvvm
{
    public class ViewLocator : LocatorBase, IViewLocator
    {
        public static IViewLocator Default { get; } = new ViewLocator();

        public object ResolveView(string name) => Activator.CreateInstance(ResolveType(name))!;
    }
}
