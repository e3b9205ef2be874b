// Stand-in for the DevExpress MVVM navigation service: shows the view registered under a name in a frame
// and goes back to the previous one.
namespace DevExpress.Mvvm
{
    public interface INavigationService
    {
        void Navigate(string viewType);

        void GoBack();
    }
}
