/*
 * Describes one group of the navigation menu: a caption, a MenuGroupType, and the items shown
 * under it. The constructor assigns through the property setters, so each one raises
 * PropertyChanged during construction, before any view can have subscribed.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Layout.ViewModels
{
  /// <summary>
  /// Class that defines the Groups present in the applications Main Menu
  /// </summary>
  public class NavigationMenuItemGroupViewModel : BindableBase
  {
    private string _caption;
    private MenuGroupType _menuGroupType;
    private IList<NavigationMenuItemViewModel> _menuItems;

    public NavigationMenuItemGroupViewModel(string caption, MenuGroupType menuGroupType, IList<NavigationMenuItemViewModel> menuItems)
    {
      Caption = caption;
      MenuGroupType = menuGroupType;
      MenuItems = menuItems;
    }

    public string Caption
    {
      get { return _caption; }
      set
      {
        _caption = value;
        RaisePropertyChanged();
      }
    }
    
    public MenuGroupType MenuGroupType
    {
      get { return _menuGroupType; }
      set
      {
        _menuGroupType = value;
        RaisePropertyChanged();
      }
    }

    /// <summary>
    /// Only reassigning the list raises PropertyChanged here, and changes made in place notify only
    /// if the list passed in is itself observable.
    /// </summary>
    public IList<NavigationMenuItemViewModel> MenuItems
    {
      get { return _menuItems; }
      set
      {
        _menuItems = value;
        RaisePropertyChanged();
      }
    }
  }
}
