// Stand-in for the DevExpress FrameNavigationService: a behavior on a NavigationFrame that navigates it and
// registers itself as the INavigationService of the frame's view model.
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Xpf.WindowsUI.Navigation
{
    public class FrameNavigationService : Behavior<NavigationFrame>, INavigationService
    {
        public void Navigate(string viewType) => AssociatedObject.Source = viewType;

        public void GoBack() => AssociatedObject.GoBack();

        protected override void OnAttached()
        {
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }

        protected override void OnDetaching() => AssociatedObject.DataContextChanged -= OnDataContextChanged;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) => Register(e.NewValue);

        private void Register(object? dataContext) =>
            (dataContext as NavigationViewModelBase)?.RegisterService(typeof(INavigationService), this);
    }
}
