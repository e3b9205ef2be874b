using Jalrenor.Gui.Dashboard.Layout.Enum;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Layout.ViewModels;

/// <summary>
/// Class that defines an individual menu item. Menu items are NOT the menu bar at the top of the application but rather the sections you see when you open the menu (Pricing, Risk, System Admin etc)
/// </summary>
public class NavigationMenuItemViewModel : BindableBase
{
  /// <summary>
  /// This is the text that is on the menu item, (AMM, System Status)
  /// </summary>
  private readonly string _caption;

  /// <summary>
  /// This is the menu type that the item in being set to
  /// </summary>
  private readonly MenuType _menuType;

  private readonly string _pageName;

  private readonly bool _showInPreview;

  // Show a separator line below the menu item
  private readonly bool _showSeparator;

  /// <summary>
  /// PageNumber defaults to 0. ShowInPreview and ShowSeparator can be set only in an object
  /// initializer and otherwise stay false.
  /// </summary>
  public NavigationMenuItemViewModel(string caption, MenuType menuType, string pageName, int pageNumber = 0)
  {
    Caption = caption;
    MenuType = menuType;
    PageName = pageName;
    PageNumber = pageNumber;
  }

  /// <summary>
  /// Init setters run only while the object is being created, so these notifications fire before
  /// any binding can subscribe. After that, the values never change.
  /// </summary>
  public string Caption
  {
    get => _caption;
    init
    {
      _caption = value;
      RaisePropertyChanged();
    }
  }

  public MenuType MenuType
  {
    get => _menuType;
    init
    {
      _menuType = value;
      RaisePropertyChanged();
    }
  }

  public string PageName
  {
    get => _pageName;
    init
    {
      _pageName = value;
      RaisePropertyChanged();
    }
  }

  /// <summary>
  /// Used to specify a page number when navigating to the page.
  /// Only used when the requested view (page) is within a tabbed control.
  /// Defines the tab to be displayed on navigation to the page.
  /// </summary>
  public int PageNumber { get; }

  public bool ShowInPreview
  {
    get { return _showInPreview; }
    init
    {
      _showInPreview = value;
      RaisePropertyChanged();
    }
  }

  public bool ShowSeparator
  {
    get { return _showSeparator; }
    init
    {
      _showSeparator = value;
      RaisePropertyChanged();
    }
  }
}
