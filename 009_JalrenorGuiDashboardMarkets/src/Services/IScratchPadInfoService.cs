/*
 * Scratch-pad popup streams and commands for an attached markets dashboard. The controller
 * attaches the dashboard before subscribing to the popups.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    using System;
    using Jalrenor.Gui.Dashboard.Markets.ViewModels;

    internal interface IScratchPadInfoService : IDisposable
    {
        /// <summary>
        /// Each value is copied onto ShowPriceGridExpanderPopup of the attached view model.
        /// </summary>
        IObservable<bool> ShowScratchPadNavigationPopup { get; }
        IObservable<bool> ShowScratchPadHelpPopup { get; }
        void AttachMarketsDashboard(MarketsDashboardViewModel marketsDashboard);
        void ConfirmScratchPadNavigation();

        void ConfirmScratchPadHelp();

        void CancelScratchPadHelp();
    }
}
