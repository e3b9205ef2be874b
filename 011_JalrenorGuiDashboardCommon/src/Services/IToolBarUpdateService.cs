/*
 * Each toolbar has a method that takes a bool, paired with an On-prefixed observable of bool of
 * the same name. A caller sets the flag through the method, and whoever shows the toolbars
 * subscribes to the matching stream. One pair differs: the markets page number is set and streamed
 * as an int. The service is disposable.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services {
    public interface IToolBarUpdateService : IDisposable {
        /// <summary>
        /// The markets toolbar uses two pairs, this bool flag and the page number below.
        /// </summary>
        void ShowMarketsToolBar(bool value);
        IObservable<bool> OnShowMarketsToolBar { get; }

        /// <summary>
        /// The only int-valued pair. It carries the current markets page number, not a show flag.
        /// </summary>
        void SetCurrentMarketsPageNumber(int value);
        IObservable<int> OnSetCurrentMarketsPageNumber { get; }

        void ShowPublicationControlToolBar(bool value);
        IObservable<bool> OnShowPublicationControlToolBar { get; }

        void ShowPremiumsEditorToolBar(bool value);
        IObservable<bool> OnShowPremiumsEditorToolBar { get; }

        void ShowUserAdminToolBar(bool value);
        IObservable<bool> OnShowUserAdminToolBar { get; }

        void ShowCalendarAdminToolBar(bool value);
        IObservable<bool> OnShowCalendarAdminToolBar { get; }

        void ShowFxPremiumsToolBar(bool value);
        IObservable<bool> OnShowFxPremiumsToolBar { get; }

        void ShowCurveApprovalsToolBar(bool value);
        IObservable<bool> OnShowCurveApprovalsToolBar { get; }

        void ShowManualCurveEditorToolBar(bool value);
        IObservable<bool> OnShowManualCurveEditorToolBar { get; }

        void ShowFormulaCurveEditorToolBar(bool value);
        IObservable<bool> OnShowFormulaCurveEditorToolBar { get; }

        void ShowFxCurveEditorToolBar(bool value);
        IObservable<bool> OnShowFxCurveEditorToolBar { get; }

        void ShowProductEditorToolBar(bool value);
        IObservable<bool> OnShowProductEditorToolBar { get; }

        void ShowPartitionCurveEditorToolBar(bool value);
        IObservable<bool> OnShowPartitionCurveEditorToolBar { get; }

        void ShowFlatPriceCurveBuilderToolBar(bool value);
        IObservable<bool> OnShowFlatPriceCurveBuilderToolBar { get; }

        void ShowPartitionShiftToolBar(bool value);
        IObservable<bool> OnShowPartitionShiftToolBar { get; }

        /// <summary>
        /// The five chat scraper admin toolbars use the same bool pattern as the editors above.
        /// </summary>
        void ShowChatScraperBrokerAdminToolBar(bool value);
        IObservable<bool> OnShowChatScraperBrokerAdminToolBar { get; }

        void ShowChatScraperProductAdminToolBar(bool value);
        IObservable<bool> OnShowChatScraperProductAdminToolBar { get; }

        void ShowChatScraperShortcutsAdminToolBar(bool value);
        IObservable<bool> OnShowChatScraperShortcutsAdminToolBar { get; }

        void ShowChatScraperMarketAdminToolBar(bool value);
        IObservable<bool> OnShowChatScraperMarketAdminToolBar { get; }

        void ShowChatScraperMessageAdminToolBar(bool value);
        IObservable<bool> OnShowChatScraperMessageAdminToolBar { get; }

        void ShowChatPriceSummaryToolBar(bool value);
        IObservable<bool> OnShowChatPriceSummaryToolBar { get; }

        void ShowDailyPricingToolBar(bool value);
        IObservable<bool> OnShowDailyPricingToolBar { get; }

        /// <summary>
        /// Adding a toolbar means adding both a Show method and its On stream here, and
        /// implementing both in every implementing class.
        /// </summary>
        void ShowMonthEndRollToolBar(bool value);
        IObservable<bool> OnShowMonthEndRollToolBar { get; }
    }
}
