/*
 * Drives the navigation bar view model. It builds the back, forward and page-loaded commands,
 * copies menu groups pushed by the menu provider into the bound collection, and keeps a market
 * page selected as that list grows or shrinks. Back and forward run only when both the view's
 * enable flags and the navigation-enabled stream allow it. Constructor subscriptions share one
 * composite, which Dispose releases.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Threading;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.Services;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

internal sealed partial class NavigationBarViewModelController : INavigationBarViewModelController
{
    private readonly IToolBarUpdateService _toolBarUpdateService;
    private readonly IPagesLoadedService _pagesLoadedService;
    private readonly IDispatcherService _dispatcherService;
    
    /// <summary>
    /// These hold the last values sent through the enable commands. The commands' can-execute
    /// checks combine them with NavigationEnabled.
    /// </summary>
    private bool _canNavigateBack;
    private bool _canNavigateForward;
    private bool _disposed;
    private readonly CompositeDisposable _disposables = new();

    public NavigationBarViewModel ViewModel { get; } = new();

    public NavigationBarViewModelController(
        INavigationMenuItemsProvider navigationMenuItemsProvider,
        INavigationMenuEnabledService navigationMenuService,
        IToolBarUpdateService toolBarUpdateService,
        IPagesLoadedService pagesLoadedService,
        IDispatcherService dispatcherService,
        ISchedulerProvider schedulerProvider)
    {
        _toolBarUpdateService = toolBarUpdateService;
        _pagesLoadedService = pagesLoadedService;
        _dispatcherService = dispatcherService;
        
        // Back and forward can run only when the view has enabled them and navigation is globally
        // enabled. Each of those inputs calls RaiseCanExecuteChanged when it changes.
        ViewModel.NavigateBackCommand = new DelegateCommand(OnNavigateBackCommand, () => _canNavigateBack && ViewModel.NavigationEnabled);
        ViewModel.NavigateForwardCommand = new DelegateCommand(OnNavigateForwardCommand, () => _canNavigateForward && ViewModel.NavigationEnabled);
        ViewModel.EnableNavigateBackCommand = new DelegateCommand<object>(OnEnableNavigateBackCommand);
        ViewModel.EnableNavigateForwardCommand = new DelegateCommand<object>(OnEnableNavigateForwardCommand);
        ViewModel.PageLoadedCommand = new DelegateCommand(OnPageLoadedCommand);

        ViewModel.GroupMenuItems = [];

        // Menu updates are moved to the dispatcher scheduler before OnMenuItems touches the bound
        // collection.
        navigationMenuItemsProvider.MenuItems.ObserveOn(schedulerProvider.Dispatcher).Subscribe(OnMenuItems)
            .AddTo(_disposables);
        
        navigationMenuService.NavigationEnabled
            .Subscribe(OnNavigationEnabled)
            .AddTo(_disposables); 
        
        // Null selections are dropped, so OnSelectedMenuItem always receives an item.
        ViewModel.ObservePropertyChanged(vm => vm.SelectedMenuItem)
            .Where(vm => vm.SelectedMenuItem != null)
            .Subscribe(vm =>
            {
                OnSelectedMenuItem(vm.SelectedMenuItem);
            })
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~NavigationBarViewModelController() => Dispose(disposing: false);
    
    private void OnNavigationEnabled(bool value)
    {
        ViewModel.NavigationEnabled = value;
        ViewModel.NavigateBackCommand.RaiseCanExecuteChanged();
        ViewModel.NavigateForwardCommand.RaiseCanExecuteChanged();
    }
    
    private void OnNavigateForwardCommand()
    {
        // Flipping the flag rather than setting it gives the property a new value on every press,
        // so repeated presses each count as a change.
        ViewModel.NavigateForwardPage = !ViewModel.NavigateForwardPage;
    }

    private void OnNavigateBackCommand()
    {
        ViewModel.NavigateBackPage = !ViewModel.NavigateBackPage;
    }

    private void OnEnableNavigateBackCommand(object enabled)
    {
        // The command parameter must be a boxed bool; any other value makes the cast throw.
        _canNavigateBack = (bool)enabled;
        ViewModel.NavigateBackCommand.RaiseCanExecuteChanged();
    }
    
    private void OnEnableNavigateForwardCommand(object enabled)
    {
        _canNavigateForward = (bool)enabled;
        ViewModel.NavigateForwardCommand.RaiseCanExecuteChanged();
    }
   
    private void OnPageLoadedCommand()
    {
        if (ViewModel.SelectedMenuItem == null)
        {
            return;
        }
        
        // Reports the page number of the current selection. A load that happens before anything is
        // selected is ignored.
        _pagesLoadedService.SetPageLoaded(ViewModel.SelectedMenuItem.PageNumber);
    }

    private void OnMenuItems(IList<NavigationMenuItemGroupViewModel> menuItems)
    {
        // Both snapshots are taken before the collection is cleared, because the previous items
        // exist only there. Example: 2 market items before and 3 after selects the last item; 3
        // before and 2 after selects the first; equal counts keep the current selection.
        var previousMarketsMenuItems = GetMarketsMenuItems(ViewModel.GroupMenuItems);
        var currentMarketsMenuItems = GetMarketsMenuItems(menuItems);

        var selectMenuItem = currentMarketsMenuItems.Length > previousMarketsMenuItems.Length;
        var selectFirst = currentMarketsMenuItems.Length < previousMarketsMenuItems.Length;
        
        // The same collection instance is cleared and refilled, so the view's binding to it stays
        // attached.
        ViewModel.GroupMenuItems.Clear();
        foreach (var item in menuItems)
        {
            ViewModel.GroupMenuItems.Add(item);
        }
        
        // With nothing selected, the first market item is chosen whatever the counts are.
        if (ViewModel.SelectedMenuItem == null)
        {
            SelectFirstDashboardMenuItem();
        }
        else if (selectMenuItem)
        {
            SelectLastDashboardMenuItem();
        }
        else if (selectFirst)
        {
            SelectFirstDashboardMenuItem();
        }
    }
    
    private void SelectFirstDashboardMenuItem()
    {
        var menuItems = GetMarketsMenuItems(ViewModel.GroupMenuItems);

        // With no market items, the selection is left as it is.
        if (menuItems.Length == 0)
        {
            return;
        }

        // The assignment is queued at Loaded priority on the current thread's dispatcher, so it
        // runs after pending higher-priority work. The captured array fixes which item is chosen.
        _dispatcherService.BeginInvoke(Dispatcher.CurrentDispatcher, () =>
            {
                ViewModel.SelectedMenuItem = menuItems[0];
            }, DispatcherPriority.Loaded);
    }

    private void SelectLastDashboardMenuItem()
    {
        var menuItems = GetMarketsMenuItems(ViewModel.GroupMenuItems);
        
        _dispatcherService.BeginInvoke(Dispatcher.CurrentDispatcher, () =>
        {
            ViewModel.SelectedMenuItem = menuItems[^1];
        }, DispatcherPriority.Loaded);
    }
    
    private static NavigationMenuItemViewModel[] GetMarketsMenuItems(IEnumerable<NavigationMenuItemGroupViewModel> navigationMenuItemGroups)
    {
        // Only the first Markets group counts, and within it only items of type Markets. With no
        // such group, the result is an empty array.
        var marketsGroup = navigationMenuItemGroups.FirstOrDefault(g => g.MenuGroupType == MenuGroupType.Markets);

        return marketsGroup != null ? marketsGroup.MenuItems.Where(i => i.MenuType == MenuType.Markets).ToArray() : [];
    }
    
    private static void ShowToolBar(Action<bool> action, NavigationMenuItemViewModel menuItem, MenuType menuType)
    {
        // Passes true to the callback only when the item's type equals the given type.
        action(menuItem.MenuType == menuType);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }
    
    private void Dispose(bool disposing)
    {
        // Repeat calls return early. The finalizer path skips the subscriptions and only sets the
        // flag.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}
