/*
 * Registers the toolbar's views, controllers and services with the dependency injection container.
 * The month-end and spread views take a controller interface in their constructor, so resolving
 * one of them also resolves that controller from these same registrations. The price grid toolbar
 * controller is the only transient registration; every other entry is a singleton.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Services;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Views;
using Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Views;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Views;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.Views;
using Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Views;

namespace Jalrenor.Gui.Dashboard.ToolBar
{
    [ExcludeFromCodeCoverage]
    public class ToolBarModule : ServiceCollection.Extensions.Modules.Module
    {
        protected override void Load(Microsoft.Extensions.DependencyInjection.IServiceCollection services)
        {
            base.Load(services);

            // Info Tools
            services.AddSingleton<ReleaseNotesView>();

            // Month End Tools
            services.AddSingleton<EomRollToolBarView>();
            // As singletons, each dialog view is created once per container. Its controller is
            // also a singleton, so the view keeps the same view model for its whole lifetime.
            services.AddSingleton<RollPricesDialogView>();
            services.AddSingleton<RollPricesPromptDialogView>();
            services.AddSingleton<MonthEndResetDialogView>();
            services.AddSingleton<MonthEndResetPromptDialogView>();

            // Adjustments
            services.AddSingleton<SpreadAdjustmentView>();

            // Indicative Pricing
            services.AddSingleton<IndicativePricingView>();

            // Markets Tools
            services.AddSingleton<MarketsToolBarView>();

            // Toolbar Services
            services.AddSingleton<IRollPricesUpdateService, RollPricesUpdateService>();
            // These services are registered as singletons, so each one is a single shared instance
            // for every controller that depends on it.
            services.AddSingleton<IRollPricesProgressUpdateService, RollPricesProgressUpdateService>();

            // Toolbar Controllers
            services.AddSingleton<IRollPricesViewModelController, RollPricesViewModelController>();
            services.AddSingleton<IAutoRollConfigViewModelController, AutoRollConfigViewModelController>();
            services.AddSingleton<IRollPricesDialogConfirmationService, RollPricesDialogConfirmationService>();
            services.AddSingleton<IRollPricesPromptDialogViewModelController, RollPricesPromptDialogViewModelController>();
            services.AddSingleton<IRollPricesDialogViewModelController, RollPricesDialogViewModelController>();
            services.AddSingleton<IMarketsToolBarController, MarketsToolBarController>();
            // This is the one transient registration: each resolution yields a new controller,
            // unlike every other entry here.
            services.AddTransient<IPriceGridToolBarController, PriceGridToolBarController>();
            services.AddSingleton<IMonthEndResetProgressUpdateService, MonthEndResetProgressUpdateService>();
            services.AddSingleton<IMonthEndResetViewModelController, MonthEndResetViewModelController>();
            services.AddSingleton<IMonthEndResetDialogConfirmationService, MonthEndResetDialogConfirmationService>();
            services.AddSingleton<IMonthEndResetPromptDialogViewModelController, MonthEndResetPromptDialogViewModelController>();
            services.AddSingleton<IMonthEndResetDialogViewModelController, MonthEndResetDialogViewModelController>();
            // This controller supplies the view model that EomRollToolBarView takes as its
            // DataContext.
            services.AddSingleton<IEomRollToolBarViewModelController, EomRollToolBarViewModelController>();

            // Adjustements
            services.AddSingleton<ISpreadAdjustmentViewModelController, SpreadAdjustmentViewModelController>();

            // Indicative Pricing
            services.AddSingleton<IIndicativePricingViewModelController, IndicativePricingViewModelController>();

            // Release Notes
            services.AddSingleton<IReleaseNotesUriProvider, ReleaseNotesUriProvider>();
            services.AddSingleton<IReleaseNotesViewModelController, ReleaseNotesViewModelController>();

            // Called only after every registration above has been added.
            services.AddPropertyInjectedServices();
        }
    }
}
