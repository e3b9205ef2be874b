/*
 * Tests the FX curve editor's services in three ways. The first checks the duplicate currency and
 * currency pair rules, then creates a new currency together with its curve. The second validates
 * and saves a curve for a pair of seeded currencies. The third loads a stored curve into the
 * editor view model. The rule tests first subscribe to currency codes and wait for both the
 * currency code and FX curve snapshots. They wait because the rules check against these snapshots.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using static Jalrenor.Tests.CurveMaintenance.CurveMaintenanceTests;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveMaintenance;

public class FxCurveEditorTests
{
    [Fact]
    public async Task DuplicatesAreRefused_AndANewCurrencyAndCurveAreSaved()
    {
        await using var host = await Start();
        var control = host.Get<ICurveControlService>();
        control.SubscribeCurrencyCodes();
        await Until(() => control.GetCurrencyCodesSnapshot()?.Any() == true && control.GetFxCurveDefinitionsSnapshot()?.Any() == true);
        // USD already exists, and EUR/USD already has a curve, so both are refused; EUR/GBP has no
        // curve and passes.
        Assert.False(host.Get<IServiceFactory<IDuplicateCcyValidationRule>>().Create().Validate("USD").IsValid);
        Assert.False(host.Get<IServiceFactory<IDuplicateCcyPairValidationRule>>().Create().Validate(Tuple.Create("EUR", "USD")).IsValid);
        Assert.True(host.Get<IServiceFactory<IDuplicateCcyPairValidationRule>>().Create().Validate(Tuple.Create("EUR", "GBP")).IsValid);

        // A currency with Id 0 and status Changed is not yet on the server. It is passed
        // separately so the update service can save it along with the curve.
        var chf = new CurrencyCode(0, "CHF", EntityStatus.Changed);
        var curve = new FxCurveViewModel
        {
            BaseCurrencyCode = new CurrencyCodeItem(chf, isNew: true),
            QuoteCurrencyCode = new CurrencyCodeItem(host.State.CurrencyCodes.Single(c => c.Code == "USD")),
            PeriodCount = 3
        };
        await host.Get<IFxCurveUpdateService>().CreateFxCurveDefinition(curve, chf, Scheduler.Immediate);

        // After saving, the server has given CHF a positive id.
        Assert.Contains(host.State.CurrencyCodes, c => c.Code == "CHF" && c.Id > 0);
        var draft = host.State.FxCurveDefinitions.Single(c => c.Status == EntityStatus.PendingNew);
        // The quote currency is USD, whose id is 1 here; the PeriodCount of 3 is carried through.
        Assert.Equal((1, 3), (draft.QuoteCurrencyId, draft.PeriodCount));
    }

    [Fact]
    public async Task ASeededCurrencyWithoutACurve_PassesThePairRulesAgainstUsd_AndItsCurveIsSaved()
    {
        await using var host = await Start();
        var control = host.Get<ICurveControlService>();
        control.SubscribeCurrencyCodes();
        await Until(() => control.GetCurrencyCodesSnapshot()?.Any() == true && control.GetFxCurveDefinitionsSnapshot()?.Any() == true);
        var codes = control.GetCurrencyCodesSnapshot().ToList();
        var curve = new FxCurveViewModel();
        // Validation is subscribed before any field is set, so each assignment is checked.
        using var validation = host.Get<IValidationService<FxCurveViewModel>>().ObserveValidation(curve).Subscribe();

        curve.BaseCurrencyCode = new CurrencyCodeItem(codes.Single(c => c.Code == "USD"));
        curve.QuoteCurrencyCode = new CurrencyCodeItem(codes.Single(c => c.Code == "JPY"));
        curve.PeriodCount = 3;
        Assert.False(curve.HasErrors);
        // Both currencies are seeded, so no new currency is passed.
        await host.Get<IFxCurveUpdateService>().CreateFxCurveDefinition(curve, null!, Scheduler.Immediate);

        var draft = host.State.FxCurveDefinitions.Single(c => c.Status == EntityStatus.PendingNew);
        // The draft's name joins the base and quote codes: USD and JPY give "USDJPY".
        Assert.Equal(("USDJPY", 3), (draft.Name, draft.PeriodCount));
    }

    [Fact]
    public async Task ACurveIsLoadedWithItsStoredLength()
    {
        await using var host = await Start();
        var vm = host.Get<IFxCurveEditorController>().ViewModel;
        // The code lists are filled before the transform, which then selects items from them.
        vm.BaseCurrencyCodes = host.State.CurrencyCodes.Select(c => new CurrencyCodeItem(c)).ToList();
        vm.QuoteCurrencyCodes = vm.BaseCurrencyCodes;

        host.Get<IFxCurveTransformer>().TransformFxCurve(vm, host.State.FxCurveDefinitions[0]);

        // The first seeded FX curve is EUR/USD and keeps its stored 24 periods.
        Assert.Equal(("EUR", "USD", 24), (vm.FxCurve.BaseCurrencyCode.Code, vm.FxCurve.QuoteCurrencyCode.Code, vm.FxCurve.PeriodCount));
    }
}
