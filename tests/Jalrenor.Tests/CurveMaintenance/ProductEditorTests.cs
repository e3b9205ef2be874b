/*
 * Validates a new product's name and lot size, then fills every field and saves it through the
 * update service. It checks the stored product's id, curve group, lot size and currency. The test
 * first subscribes to product definitions and waits for them, because the duplicate-name rule
 * reads that snapshot.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Controller;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using static Jalrenor.Tests.CurveMaintenance.CurveMaintenanceTests;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveMaintenance;

public class ProductEditorTests
{
    [Fact]
    public async Task NewProduct_IsValidated_AndSaved()
    {
        await using var host = await Start();
        var control = host.Get<ICurveControlService>();
        control.SubscribeProductDefinitions();
        await Until(() => control.GetProductDefinitionsSnapshot()?.Any() == true);
        var vm = host.Get<IProductEditorController>().ViewModel;
        // Validation sets errors only while subscribed.
        using var validation = host.Get<IProductValidationService>().ObserveValidation(vm).Subscribe();
        var product = vm.Product;

        product.Name = "Brent";
        Assert.Equal(["Duplicate Product Name"], product.Errors["Name"]);
        // A lot size of zero is refused.
        product.LotSize = 0;
        Assert.Equal(["Lot Size must be non zero"], product.Errors["LotSize"]);

        product.Name = "Jet Fuel";
        product.Description = "Jet fuel cargoes";
        // The group at index 1 is the one whose id is later expected to be 2.
        product.CurveGroup = new CurveGroupItem(host.State.CurveGroups[1]);
        product.UnitOfMeasure = UnitOfMeasure.MetricTonnes;
        product.LotSize = 100;
        product.PriceStep = 1;
        product.Precision = 2;
        product.CurrencyCode = new CurrencyCodeItem(host.State.CurrencyCodes[0]);
        product.CurrencyDenominationFactor = 1;
        product.PricingTenorGroup = PricingTenorGroupType.MONTH;
        // With every field set, no errors remain.
        Assert.False(product.HasErrors);

        await host.Get<IProductUpdateService>().CreateProductDefinition(product, Scheduler.Immediate);

        var saved = host.State.ProductDefinitions.Single(p => p.Name == "Jet Fuel");
        // The saved product gets id 3. It has group id 2, lot size 100 and currency 1, the id of
        // the first seeded currency.
        Assert.Equal((3, 2, 100, 1), (saved.Id, saved.CurveGroup.Id, saved.LotSize, saved.Currency));
    }
}
