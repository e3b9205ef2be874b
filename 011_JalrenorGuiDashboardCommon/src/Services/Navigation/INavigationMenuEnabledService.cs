namespace Jalrenor.Gui.Dashboard.Common.Services.Navigation; 

/// <summary>
/// A setter and a stream paired for the navigation enabled flag.
/// </summary>
public interface INavigationMenuEnabledService: IDisposable {
    IObservable<bool> NavigationEnabled { get; }

    void SetNavigationEnabled(bool value);
}
