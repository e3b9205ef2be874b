/*
 * Keeps the markets toolbar view model in step with a toolbar update service. A page-number change
 * selects the matching price-grid toolbar, and show and hide signals set ShowToolBar. Both
 * subscriptions are collected in one composite disposable, which Dispose releases. The finalizer
 * only marks the instance disposed and leaves the subscriptions alone.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using System;
using System.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers
{
    internal sealed class MarketsToolBarController : IMarketsToolBarController
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private bool _disposed;

        public MarketsToolBarViewModel ViewModel { get; } =  new MarketsToolBarViewModel();

        public MarketsToolBarController(IToolBarUpdateService toolBarUpdateService)
        {
            // The list starts empty and this class never adds to it, so every page change selects
            // null until the list is filled from outside.
            ViewModel.PriceGridToolBars = new List<PriceGridToolBarViewModel>();

            toolBarUpdateService.OnSetCurrentMarketsPageNumber
                                       .Subscribe(OnMarketsChanged)
                                       .AddTo(_disposables);

            toolBarUpdateService.OnShowMarketsToolBar
                                        .Subscribe(showToolBar => ViewModel.ShowToolBar = showToolBar)
                                        .AddTo(_disposables);
        }


        [ExcludeFromCodeCoverage]
        ~MarketsToolBarController()
        {
            Dispose(false);
        }

        private void OnMarketsChanged(int page)
        {
            // Takes the first toolbar whose PageNumber equals the page, or null when none matches;
            // with toolbars for pages 1 and 2, page 3 clears SelectedToolBar.
            ViewModel.SelectedToolBar = ViewModel.PriceGridToolBars.FirstOrDefault(d => d.PageNumber == page);
        }

        #region IDisposable Support

        public void Dispose()
        {
            // Finalization is suppressed before cleanup, and a repeated Dispose returns early
            // because _disposed is already set.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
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
        #endregion

    }

}
