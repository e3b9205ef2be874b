/*
 * SetPageLoaded takes a page number. Observables stream the loaded page numbers and the current
 * page.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface IPagesLoadedService : IDisposable {
    IObservable<List<int>> PagesLoaded { get; }
    IObservable<int> CurrentPageNumber { get; }

    void SetPageLoaded(int pageNumber);
}
