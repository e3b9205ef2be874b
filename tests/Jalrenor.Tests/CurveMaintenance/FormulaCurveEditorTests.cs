/*
 * Validates a formula curve's price formula through the validation service, then creates the curve
 * through the update service. It checks that the server stores a pending draft carrying the
 * formula. Errors land on the editor's price curve under the "PriceFormula" key.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using static Jalrenor.Tests.CurveMaintenance.CurveMaintenanceTests;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveMaintenance;

public class FormulaCurveEditorTests
{
    [Fact]
    public async Task Formula_IsValidated_OnThePriceCurve_AndTheNewCurveSavedAsADraft()
    {
        await using var host = await Start();
        var vm = host.Get<IFormulaCurveEditorController>().ViewModel;
        // Errors are only set while this subscription lives; disposing it at the end of the test
        // stops validation.
        using var validation = host.Get<IFormulaCurveValidationService>().ObserveValidation().Subscribe();
        var curve = vm.PriceCurveEditor.PriceCurve;

        // An empty formula gives one error.
        vm.FormulaCurve.PriceFormula = "";
        Assert.Equal(["Invalid Formula"], curve.Errors["PriceFormula"]);
        // A formula over two seeded curves clears the error.
        vm.FormulaCurve.PriceFormula = "[Brent Monthly] - [Gasoil Monthly] / 7.45";
        Assert.False(curve.HasErrors);

        curve.Name = "Crack Spread";
        curve.Description = "Brent gasoil crack";
        curve.CurveType = CurveType.Price;
        curve.CurveRegion = CurveRegion.Europe;
        curve.DsxUnitOfMeasure = UnitOfMeasure.Barrels;
        curve.DsxLotSize = 1000;
        curve.ProductDefinition = new ProductDefinitionItem(host.State.ProductDefinitions[0]);
        // The immediate scheduler lets the await return with the server state already written.
        await host.Get<IFormulaCurveUpdateService>().CreatePriceCurveDefinition(System.Reactive.Concurrency.Scheduler.Immediate);

        // The new curve is stored under its name plus "_DRAFT".
        var draft = host.State.PriceCurveDefinitions.Single(c => c.Name == "Crack Spread_DRAFT");
        Assert.Equal((EntityStatus.PendingNew, "[Brent Monthly] - [Gasoil Monthly] / 7.45"), (draft.Status, draft.PriceFormula));
    }
}
