/*
 * Records page numbers as they are reported loaded and pushes them to subscribers through two
 * replaying subjects. One subject carries a snapshot of every page number recorded so far and the
 * other carries the page just reported. Both start with a value, an empty list and page 0, so a
 * late subscriber gets the current state at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
    public sealed class PagesLoadedService : IPagesLoadedService
    {
        /// <summary>
        /// Duplicates are kept, so reporting page 3 twice lists it twice.
        /// </summary>
        private readonly List<int> _pages = new List<int>();

        private BehaviorSubject<int> _currentPage;
        private BehaviorSubject<List<int>> _pagesLoaded;
        private bool _disposed;

        public PagesLoadedService()
        {
            _currentPage = new BehaviorSubject<int>(0);
            _pagesLoaded = new BehaviorSubject<List<int>>(_pages);
        }

        [ExcludeFromCodeCoverage]
        ~PagesLoadedService()
        {
            Dispose(false);
        }

        public IObservable<List<int>> PagesLoaded
        {
            get { return _pagesLoaded.AsObservable(); }
        }

        public IObservable<int> CurrentPageNumber
        {
            get { return _currentPage.AsObservable(); }
        }

        public void SetPageLoaded(int pageNumber)
        {
            _pages.Add(pageNumber);

            // ToList publishes a copy, so a subscriber holding an earlier list never sees it
            // change when later pages are added.
            _pagesLoaded?.OnNext(_pages.ToList());
            _currentPage?.OnNext(pageNumber);
        }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                _currentPage?.Dispose();
                _currentPage = null;

                _pagesLoaded?.Dispose();
                _pagesLoaded = null;
            }

            _disposed = true;
        }
    }
}
