// Stand-in for the DevExpress MVVM view locator contract: gives the view registered under a name.
namespace DevExpress.Mvvm
{
    public interface IViewLocator
    {
        object ResolveView(string name);
    }
}
