/*
 * Updates or creates a product definition from a product view model on a scheduler the caller
 * chooses; each call returns a stream of admin API completion results.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

public interface IProductUpdateService
{
    /// <summary>
    /// Only update takes a productDefinitionId.
    /// </summary>
    IObservable<AdminApiActionCompleted> UpdateProductDefinition(ProductViewModel productViewModel, int productDefinitionId, IScheduler scheduler);

    IObservable<AdminApiActionCompleted> CreateProductDefinition(
        ProductViewModel productViewModel,
        IScheduler scheduler);
}
