using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

/// <inheritdoc />
public class ProductUpdateService : IProductUpdateService
{
    private IProductDefinitionActionService _productDefinitionActionService;

    /// <summary>    
    /// Initializes a new instance of the <see cref="ProductUpdateService"/> class.    
    /// </summary>    
    public ProductUpdateService(IProductDefinitionActionService actionService)
    {
        _productDefinitionActionService      = actionService;
    }
        
    /// <inheritdoc />    
    public IObservable<AdminApiActionCompleted> UpdateProductDefinition(ProductViewModel productViewModel, int productDefinitionId, IScheduler scheduler)
    {
        var productDefinition = MapProductDefinitionViewModelToProductDefinition(productViewModel, productDefinitionId);
        // The result of Update is ignored. Each emission from the action service becomes one
        // AdminApiActionCompleted, and Switch flattens the inner observable.
        return _productDefinitionActionService.Update(productDefinition, scheduler)
                                              .Select(_ => CreateProductAction())
                                              .Switch();
    }
    
    /// <inheritdoc />
    public IObservable<AdminApiActionCompleted> CreateProductDefinition(ProductViewModel productViewModel, IScheduler scheduler)
    {
        var productDefinition = MapProductDefinitionViewModelToProductDefinition(productViewModel, null);
        // Add takes a collection, so the new product is sent as a one-item collection.
        return _productDefinitionActionService.Add([productDefinition], scheduler)
                                              .Select(_ => CreateProductAction())
                                              .Switch();
    }

    /// <summary>
    /// Maps a ProductDefinitionViewModel to a ProductDefinition model.
    /// </summary>
    /// <param name="productViewModel">The view model containing the product definition details.</param>
    /// <param name="productDefinitionId">The Id of the product definition. Should only be null when the product is new, otherwise the value is required for ProductDefinitions that already exist.</param>
    /// <returns>A ProductDefinition model populated with data from the product definition view model.</returns>
    public ProductDefinition MapProductDefinitionViewModelToProductDefinition(ProductViewModel productViewModel, int? productDefinitionId)
    {
        // Precondition: every field except the two density fields must be set, because the
        // null-forgiving operators only silence warnings and a null value throws here. Run
        // validation before mapping. A null id maps to 0, which marks a new product.
        return new ProductDefinition
        {
            Id = productDefinitionId ?? default,
            Name = productViewModel.Name!,
            Description = productViewModel.Description!,
            UnitOfMeasure = productViewModel.UnitOfMeasure!.Value!,
            CurveGroup = productViewModel.CurveGroup!.CurveGroup,
            LotSize = productViewModel.LotSize!.Value,
            PriceStep = productViewModel.PriceStep!.Value,
            Precision = productViewModel.Precision!.Value,
            Currency = productViewModel.CurrencyCode!.Id,
            CurrencyDenominationFactor = productViewModel.CurrencyDenominationFactor!.Value,
            Density = productViewModel is { DensityUnitOfMeasure: not null, DensityFactor: not null }
                ? new Density(productViewModel.DensityUnitOfMeasure!.Value, productViewModel.DensityFactor.Value)
                : new Density(),
            MocRegions = new List<CurveRegion>(),
            PricingTenorGroup = productViewModel.PricingTenorGroup!.Value
        };
    }

    /// <summary>
    /// Builds a new single-value observable for each call. It emits once and then completes.
    /// </summary>
    private static IObservable<AdminApiActionCompleted> CreateProductAction()
    {
        return Observable.Return(new AdminApiActionCompleted());
    }
}
