/*
 * Registers the scratch pad's services and controllers with the dependency injection container
 * when the module loads. Most types are added as singletons, so a single instance is shared by
 * every consumer for the container's lifetime. The bindings cache, format settings service, bound
 * price cell lookup and controller are transient, so each resolution builds a fresh instance with
 * its own state. The format settings service and controller are also passed to AddFactory, and the
 * property-injected services are added after every other registration.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ScratchPad.Controllers;
using Jalrenor.Gui.Dashboard.ScratchPad.Services;
using Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Dashboard.ScratchPad
{
    [ExcludeFromCodeCoverage]
    public class ScratchPadModule : Module
    {
        protected override void Load(IServiceCollection services)
        {
            // The base module's own registrations run before this module's.
            base.Load(services);
         
            services.AddSingleton<IImportPriceCellsService, ImportPriceCellsService>();
            services.AddSingleton<IImportTenorCellsService, ImportTenorCellsService>();

            services.AddSingleton<IPasteImportPriceCellsService, PasteImportPriceCellsService>();
            services.AddSingleton<IPasteExtendTenorsService, PasteExtendTenorsService>();

            services.AddSingleton<IWorksheetSettingsFactory, WorksheetSettingsFactory>();
            services.AddSingleton<IScratchPadSettingsRestorationService, ScratchPadSettingsRestorationService>();
            services.AddSingleton<ISelectUnboundPriceCellRangesService, SelectUnboundPriceCellRangesService>();
            services.AddSingleton<IRemovePriceCurveBindingsService, RemovePriceCurveBindingsService>();
            services.AddSingleton<IPriceCellRangeBindingsUpdateService, PriceCellRangeBindingUpdateService>();
            services.AddSingleton<IWorksheetBindingUpdateService, WorksheetBindingUpdateService>();
            services.AddSingleton<IWorksheetClearCellsUpdateService, WorksheetClearCellsUpdateService>();
            services.AddSingleton<IRemoveColumnsBindingUpdateService, RemoveColumnsBindingUpdateService>();
            services.AddSingleton<IColumnShiftService, ColumnShiftService>();
            services.AddSingleton<IInsertRowsService, InsertRowsService>();
            services.AddSingleton<IRemoveRowsService, RemoveRowsService>();
            services.AddSingleton<IMergeColumnCellRangesService, MergeColumnCellRangesService>();
            services.AddSingleton<IClearBindingsService, ClearBindingsService>();
            services.AddSingleton<IScratchPadMessageDialogService, ScratchPadMessageDialogService>();
            services.AddSingleton<IScratchPadHelpController, ScratchPadHelpController>();

            // Transient lifetime matters for stateful types: BoundPriceCellsColumnLookup keeps its
            // worksheet map in an instance field, so two resolutions of it never share bindings.
            services.AddTransient<IScratchPadBindingsCache, ScratchPadBindingsCache>();
            services.AddTransient<IScratchPadFormatSettingsService, ScratchPadFormatSettingsService>();
            services.AddTransient<IBoundPriceCellsColumnLookup, BoundPriceCellsColumnLookup>();
            services.AddTransient<IScratchPadController, ScratchPadController>();

            // These two types are the same ones registered as transient just above, and each keeps
            // that transient registration as well.
            services.AddFactory<IScratchPadFormatSettingsService, ScratchPadFormatSettingsService>();
            services.AddFactory<IScratchPadController, ScratchPadController>();

            services.AddPropertyInjectedServices();
        }
    }
}
