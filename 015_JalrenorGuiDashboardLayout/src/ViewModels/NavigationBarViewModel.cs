/*
 * Holds the navigation bar state: the grouped menu items, the selected item, flags for back,
 * forward and overall navigation, and the commands a view binds to. Values live in the DevExpress
 * base property store, reached through GetProperty and SetProperty and keyed by the property
 * expression.
 */
using System.Collections.ObjectModel;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Layout.ViewModels;

public class NavigationBarViewModel : DevExpress.Mvvm.NavigationViewModelBase
{
  /// <summary>
  /// Replacing the collection notifies through SetProperty, while adding or removing groups inside
  /// it notifies through ObservableCollection.
  /// </summary>
  public ObservableCollection<NavigationMenuItemGroupViewModel> GroupMenuItems
  {
    get => GetProperty<ObservableCollection<NavigationMenuItemGroupViewModel>>(() => GroupMenuItems);
    set => SetProperty(() => GroupMenuItems, value);
  }

  public NavigationMenuItemViewModel SelectedMenuItem
  {
    get => GetProperty<NavigationMenuItemViewModel>(() => SelectedMenuItem);
    set => SetProperty(() => SelectedMenuItem, value);
  }

  /// <summary>
  /// The commands are plain auto-properties that raise no change notification, so they need to be
  /// assigned before a view binds to them.
  /// </summary>
  public DelegateCommand PageLoadedCommand { get; set; }
  public DelegateCommand NavigateBackCommand { get; set; }
  public DelegateCommand NavigateForwardCommand { get; set; }
  public DelegateCommand<object> EnableNavigateBackCommand { get; set; }
  public DelegateCommand<object> EnableNavigateForwardCommand { get; set; }

  public bool NavigateBackPage
  {
    get => GetProperty<bool>(() => NavigateBackPage);
    set => SetProperty(() => NavigateBackPage, value);
  }

  public bool NavigateForwardPage
  {
    get => GetProperty<bool>(() => NavigateForwardPage);
    set => SetProperty(() => NavigateForwardPage, value);
  }

  public bool NavigationEnabled
  {
    get => GetProperty<bool>(() => NavigationEnabled);
    set => SetProperty(() => NavigationEnabled, value);
  }
}
