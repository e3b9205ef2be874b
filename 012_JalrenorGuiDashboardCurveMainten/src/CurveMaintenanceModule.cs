/*
 * Wires the curve maintenance dashboard into the dependency injection container. Load first adds
 * shared navigation and generic price-curve services, then one block each for the FormulaCurve,
 * CurveApprovals, ManualCurve, FxCurve and Product editors, covering their views, controllers and
 * change, validation and update services. Nothing is constructed here: each line only records
 * which implementation and lifetime the container uses later. A few interfaces are registered more
 * than once, and the duplicate-check rules are registered both directly and through AddFactory.
 * After the container entries, two page types are mapped by string name in the DevExpress view
 * locator, so they are found by name rather than resolved from the container.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Controller;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance
{
    /// <summary>
    /// Keeps this registration-only class out of code coverage figures.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CurveMaintenanceModule : Module
    {
        /// <summary>
        /// Every entry below only adds a descriptor. Order matters only where the same interface
        /// appears twice, because the later entry is the one a single-service resolution returns.
        /// </summary>
        protected override void Load(IServiceCollection services)
        {
            // Runs the base module's registrations before this module's own. Any interface
            // registered both there and here resolves to the later entry below.
            base.Load(services);

            // One navigation view model is shared by every consumer for the provider's lifetime,
            // so navigation state survives between resolutions.
            services.AddSingleton<INavigationViewModel, NavigationViewModel>();

            // Transient, so each resolution gets a fresh controller. A singleton that takes it as
            // a constructor dependency keeps that one instance for as long as the singleton lives.
            services.AddTransient<ICurveEditorController, CurveEditorController>();

            // These generic price-curve services are mostly transient. The optional-fields,
            // draft-changes and unset-fields provider entries are singletons, so any state they
            // hold is shared by all consumers.
            services.AddTransient<IPriceCurveTransformer, PriceCurveTransformer>();
            services.AddTransient<IPriceCurveUpdateService, PriceCurveUpdateService>();
            services.AddTransient<IPriceCurveValidationService, PriceCurveValidationService>();
            services.AddTransient<IPriceCurveEditChangesService, PriceCurveEditChangesService>();
            services.AddTransient<IPriceCurveUnsetFieldsService, PriceCurveUnsetFieldsService>();
            services.AddSingleton<IPriceCurveOptionalFieldsService, PriceCurveOptionalFieldsService>();
            services.AddSingleton<IPriceCurveDraftChangesService, PriceCurveDraftChangesService>();

            services.AddSingleton<IPriceCurveUnsetFieldsProvider, PriceCurveUnsetFieldsProvider>();
            services.AddTransient<IPriceCurveValidationRuleProvider, PriceCurveValidationRuleProvider>();
            // This interface is registered transient here and again as a singleton in the
            // ManualCurve block. Resolving a single IPriceCurveComparers returns the later
            // singleton. Resolving IEnumerable<IPriceCurveComparers> returns both, transient
            // first.
            services.AddTransient<IPriceCurveComparers, PriceCurveComparers>();
            services.AddTransient<IPriceCurveDraftChangesParser, PriceCurveDraftChangesParser>();
            // Same double registration as the comparers above. The later singleton in the
            // ManualCurve block is what a single-service resolution returns.
            services.AddTransient<IPriceCurveDraftComparers, PriceCurveDraftComparers>();

            // FormulaCurve
            services.AddSingleton<FormulaCurveEditorView>();
            // Every FormulaCurve entry, including the editor view, is a singleton. The view, its
            // controller and the change, validation and update services therefore each exist once
            // per provider and share whatever state they carry.
            services.AddSingleton<IFormulaCurveEditorController, FormulaCurveEditorController>();
            services.AddSingleton<IFormulaCurveComparers, FormulaCurveComparers>();
            services.AddSingleton<IFormulaCurveEditChangesService, FormulaCurveEditChangesService>();
            services.AddSingleton<IFormulaCurveDraftChangesService, FormulaCurveDraftChangesService>();
            services.AddSingleton<IFormulaCurveValidationRuleProvider, FormulaCurveValidationRuleProvider>();
            services.AddSingleton<IFormulaCurveValidationService, FormulaCurveValidationService>();
            services.AddSingleton<IFormulaCurveDraftComparers, FormulaCurveDraftComparers>();
            services.AddSingleton<IFormulaCurveUnsetFieldsProvider, FormulaCurveUnsetFieldsProvider>();
            services.AddSingleton<IFormulaPriceCurveDefinitionProvider, FormulaPriceCurveDefinitionProvider>();
            services.AddSingleton<IFormulaCurveTransformer, FormulaCurveTransformer>();
            services.AddSingleton<IFormulaCurveUpdateService, FormulaCurveUpdateService>();
            services.AddSingleton<IFormulaCurveUnsetFieldsService, FormulaCurveUnsetFieldsService>();
            services.AddSingleton<IFormulaCurveOptionalFieldsService, FormulaCurveOptionalFieldsService>();

            // CurveApprovals
            services.AddSingleton<CurveApprovalsNavigationFrame>();
            // Views are singletons, so navigating away and back shows the same instance with its
            // earlier state.
            services.AddSingleton<CurveApprovalsView>();
            services.AddSingleton<ManualCurveDraftView>();
            services.AddSingleton<IManualCurveDraftController, ManualCurveDraftController>();
            services.AddSingleton<ICurveApprovalItemsProvider, CurveApprovalItemsProvider>();
            services.AddSingleton<ICurveApprovalItemsDataSource, CurveApprovalItemsDataSource>();
            services.AddSingleton<ICurveApprovalsController, CurveApprovalsController>();
            services.AddSingleton<ICurveWorkflowActionService, CurveWorkflowActionService>();
            services.AddSingleton<ICurveApprovalsUpdateService, CurveApprovalsUpdateService>();

            // Transient, so each approval item resolved gets its own controller instance rather
            // than sharing one.
            services.AddTransient<ICurveApprovalItemController, CurveApprovalItemController>();
            // The same interface and implementation pair is also registered through AddFactory.
            // The duplicate-check validation rules in the later blocks follow the same pattern.
            services.AddFactory<ICurveApprovalItemController, CurveApprovalItemController>();

            // ManualCurve
            services.AddSingleton<ManualCurveEditorView>();
            // The definitions provider and the definitions snapshot are separate singletons, each
            // created once and kept for the provider's lifetime.
            services.AddSingleton<IManualPriceCurveDefinitionProvider, ManualPriceCurveDefinitionProvider>();
            services.AddSingleton<IManualPriceCurveDefinitionsSnapshot, ManualPriceCurveDefinitionsSnapshot>();
            services.AddSingleton<IManualPriceCurveTransformer, ManualPriceCurveTransformer>();
            services.AddSingleton<IManualCurveEditorController, ManualCurveEditorController>();
            services.AddSingleton<IManualPriceCurveEditChangesService, ManualPriceCurveEditChangesService>();
            services.AddSingleton<IManualPriceCurveValidationRuleProvider, ManualPriceCurveValidationRuleProvider>();
            services.AddSingleton<IManualPriceCurveValidationService, ManualPriceCurveValidationService>();
            services.AddSingleton<IOptionalFieldsCheckService, OptionalFieldsCheckService>();
            services.AddSingleton<IManualPriceCurveUnsetFieldsService, ManualPriceCurveUnsetFieldsService>();
            services.AddSingleton<IManualPriceCurveUpdateService, ManualPriceCurveUpdateService>();
            services.AddSingleton<IManagePriceCurveDefinitionActionService, ManagePriceCurveDefinitionActionService>();
            services.AddSingleton<IDuplicateNameValidationRule, DuplicateNameValidationRule>();
            services.AddSingleton<IPriceCurveDefinitionItemCollectionFactory, PriceCurveDefinitionItemCollectionFactory>();
            services.AddSingleton<IDraftCurveItemMatchingService, DraftCurveItemMatchingService>();
            services.AddSingleton<ICurveApprovalsNavigationService, CurveApprovalsNavigationService>();
            services.AddSingleton<ICurveApprovalsNavigationController, CurveApprovalsNavigationController>();
            services.AddSingleton<IDraftCurveChangesService, DraftCurveChangesService>();
            services.AddSingleton<IDraftCurveChangesParser, DraftCurveChangesParser>();
            services.AddSingleton<IManualPriceCurveComparers, ManualPriceCurveComparers>();
            services.AddSingleton<IDraftCurveChangeComparers, DraftCurveChangeComparers>();
            services.AddSingleton<ICurveChangedObserverComparers, CurveChangedObserverComparers>();

            // Pairs with the direct singleton registration of the duplicate-name rule earlier in
            // this block, this time through AddFactory.
            services.AddFactory<IDuplicateNameValidationRule, DuplicateNameValidationRule>();
            // This is the second registration of this interface and therefore the one a
            // single-service resolution returns. The comparers become a singleton here, overriding
            // the transient entry among the generic services.
            services.AddSingleton<IPriceCurveComparers, PriceCurveComparers>();
            services.AddSingleton<IPriceCurveHeaderComparers, PriceCurveHeaderComparers>();
            // Second registration of the draft comparers; as the later entry, it is what a
            // single-service resolution returns.
            services.AddSingleton<IPriceCurveDraftComparers, PriceCurveDraftComparers>();

            //FxCurve
            services.AddSingleton<FxCurveEditorView>();
            services.AddSingleton<IFxCurveTransformer, FxCurveTransformer>();
            services.AddSingleton<IFxCurveEditorController, FxCurveEditorController>();
            services.AddSingleton<IFxCurveChangedService, FxCurveChangedService>();
            services.AddSingleton<IFxCurveNameService, FxCurveNameService>();
            // Each closed generic interface is a distinct service. The FxCurveViewModel observer,
            // rule provider and validation service are kept apart from the CurrencyEditorViewModel
            // set further down.
            services.AddSingleton<IValidationPropertyObserver<FxCurveViewModel>, FxCurveValidationPropertyObserver>();
            // One open ValidationService class serves both view models. The container builds one
            // singleton for each closed type, so FX curve and currency validation never share an
            // instance.
            services.AddSingleton<IValidationService<FxCurveViewModel>, ValidationService<FxCurveViewModel>>();
            services.AddSingleton<IRuleProvider<FxCurveViewModel>, FxCurveRuleProvider>();
            services.AddSingleton<IDuplicateCcyPairValidationRule, DuplicateCcyPairValidationRule>();
            services.AddSingleton<IDuplicateCcyValidationRule, DuplicateCcyValidationRule>();
            services.AddSingleton<ICurrencyPairRequiredService, CurrencyPairRequiredService>();
            services.AddSingleton<IFxCurveDefinitionItemCollectionFactory, FxCurveDefinitionItemCollectionFactory>();
            services.AddSingleton<IValidationPropertyObserver<CurrencyEditorViewModel>, CurrencyValidationPropertyObserver>();
            services.AddSingleton<IRuleProvider<CurrencyEditorViewModel>, CurrencyRuleProvider>();
            // The currency editor's validation service is a separate singleton from the
            // FxCurveViewModel one, with its own observer and rule provider registered just above.
            services.AddSingleton<IValidationService<CurrencyEditorViewModel>, ValidationService<CurrencyEditorViewModel>>();
            services.AddSingleton<ICurrencyEditorController, CurrencyEditorController>();
            services.AddSingleton<IManageFxCurveDefinitionActionService, ManageFxCurveDefinitionActionService>();
            services.AddSingleton<ICurrencyCodeAdminUpdateService, CurrencyCodeAdminUpdateService>();

            services.AddSingleton<IFxCurveUpdateService, FxCurveUpdateService>();
            // Both FX duplicate rules get AddFactory registrations to match their direct singleton
            // entries above.
            services.AddFactory<IDuplicateCcyPairValidationRule, DuplicateCcyPairValidationRule>();
            services.AddFactory<IDuplicateCcyValidationRule, DuplicateCcyValidationRule>();

            // Product
            services.AddSingleton<ProductEditorView>();
            services.AddSingleton<IProductEditorController, ProductEditorController>();
            services.AddSingleton<IProductTransformer, ProductTransformer>();
            services.AddSingleton<IProductUnsetFieldsService, ProductUnsetFieldsService>();
            services.AddSingleton<IProductEditChangesService, ProductEditChangesService>();
            services.AddSingleton<IProductChangedObserverComparers, ProductChangedObserverComparers>();
            services.AddSingleton<IProductComparers, ProductComparers>();
            services.AddSingleton<IProductUpdateService, ProductUpdateService>();
            services.AddSingleton<IProductDefinitionActionService, ProductDefinitionActionService>();
            services.AddSingleton<IProductValidationRuleProvider, ProductValidationRuleProvider>();
            services.AddSingleton<IProductValidationService, ProductValidationService>();
            services.AddSingleton<IDuplicateProductNameValidationRule, DuplicateProductNameValidationRule>();

            // Pairs with the direct singleton registration of the duplicate product name rule just
            // above.
            services.AddFactory<IDuplicateProductNameValidationRule, DuplicateProductNameValidationRule>();

            // Transient and placed outside any single curve block, so every consumer gets its own
            // instance.
            services.AddTransient<IPropertyValidationService, PropertyValidationService>();

            // This is the last container registration. The view locator calls that follow use an
            // "as" cast with "?.", so both page mappings are silently skipped when
            // ViewLocator.Default is not a LocatorBase.
            services.AddSingleton<ICurveDeletionService, CurveDeletionService>();

            (ViewLocator.Default as LocatorBase)?.RegisterType("CurveApprovalsPage", typeof(CurveApprovalsPage));
            (ViewLocator.Default as LocatorBase)?.RegisterType("ManualCurveDraftPage", typeof(ManualCurveDraftPage));
        }
    }
}
