/*
 * Gathers the toolbar services of the dashboard's screens, plus mail and info services, behind one
 * IToolBarService so callers reach each by a named property. There is no constructor and no logic:
 * every property is marked [Inject] and has a public setter, so the values are assigned from
 * outside after the object is created, and until then each property is null. The class is excluded
 * from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Mail.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.Layout.Services
{
    [ExcludeFromCodeCoverage]
    internal class ToolBarService : IToolBarService
    {
        /// <summary>
        /// Because these properties are set rather than passed in, code that reads one before
        /// injection has run sees null.
        /// </summary>
        [Inject]
        public IDashboardToolBarService Dashboard { get; set; }

        [Inject]
        public IPublicationControlsToolBarService PublicationControls { get; set; }

        [Inject]
        public IPremiumsEditorToolBarService PremiumsEditor { get; set; }

        [Inject]
        public IUserAdminToolBarService UserAdmin { get; set; }

        [Inject]
        public ICalendarAdminToolBarService CalendarAdmin { get; set; }

        [Inject]
        public ICurveApprovalsToolBarService CurveApprovals { get; set; }

        [Inject]
        public IManualCurveEditorToolBarService ManualCurveEditor { get; set; }

        [Inject]
        public IFormulaCurveEditorToolBarService FormulaCurveEditor { get; set; }

        [Inject]
        public IFxCurveEditorToolBarService FxCurveEditor { get; set; }

        [Inject]
        public IProductEditorToolBarService ProductEditor { get; set; }

        [Inject]
        public IFlatPriceCurveEditorToolBarService FlatPriceCurveEditor { get; set; }

        [Inject]
        public IPartitionCurveEditorToolBarService PartitionCurveEditor { get; set; }

        [Inject]
        public IPartitionShiftToolBarService PartitionShift { get; set; }

        [Inject]
        public IFxPremiumsToolBarService FxPremiums { get; set; }

        [Inject]
        public IChatScraperBrokerAdminToolBarService ChatPriceBrokerAdmin { get; set; }

        [Inject]
        public IChatScraperMarketAdminToolBarService ChatScraperMarketAdmin { get; set; }

        [Inject]
        public IChatScraperProductAdminToolBarService ChatScraperProductAdmin { get; set; }

        [Inject]
        public IChatScraperShortcutsAdminToolBarService ChatScraperShortcutsAdmin { get; set; }

        [Inject]
        public IChatPriceSummaryToolBarService ChatPriceSummary { get; set; }

        /// <summary>
        /// SpreadAdjustment and IndicativePricing share the IPublishersToolBarService type, so the
        /// type does not tell them apart; code must pick the one it needs by property name.
        /// </summary>
        [Inject]
        public IPublishersToolBarService SpreadAdjustment { get; set; }

        [Inject]
        public IPublishersToolBarService IndicativePricing { get; set; }
        [Inject]
        public IStopTradingToolBarService StopTrading { get; set; }
        [Inject]
        public IMonthEndRollToolBarService MonthEndRoll { get; set; }

        /// <summary>
        /// Mail is typed by the mail module's IMailService rather than by a toolbar service
        /// interface.
        /// </summary>
        [Inject]
        public IMailService Mail { get; set; }

        [Inject]
        public IInfoToolBarService Info { get; set; }
    }
}
