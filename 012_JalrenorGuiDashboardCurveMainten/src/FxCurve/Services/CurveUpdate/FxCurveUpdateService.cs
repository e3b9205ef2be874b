/*
 * Sends FX curve definition create and update requests to the admin API as
 * ManageFxCurveDefinitionAction messages. Each request is returned as an observable of its
 * completion. When the caller passes a currency code that matches either side of the pair,
 * creation first sends that code to the currency code service. It then issues the create only
 * after that add emits.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using JetBrains.Annotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;

[UsedImplicitly]
public class FxCurveUpdateService : IFxCurveUpdateService
{
    private ICurrencyCodeAdminUpdateService _currencyCodeAdminUpdateService;
    private IManageFxCurveDefinitionActionService _manageFxCurveDefinitionActionService;

    public FxCurveUpdateService(ICurrencyCodeAdminUpdateService currencyCodeAdminUpdateService,
                                IManageFxCurveDefinitionActionService manageFxCurveDefinitionActionService)
    {
        _currencyCodeAdminUpdateService = currencyCodeAdminUpdateService;
        _manageFxCurveDefinitionActionService = manageFxCurveDefinitionActionService;
    }

    public IObservable<AdminApiActionCompleted> CreateFxCurveDefinition(FxCurveViewModel viewModel,
                                                                        CurrencyCode currencyCode,
                                                                        IScheduler scheduler)
    {
        if (RequiresAddCurrencyCode(viewModel, currencyCode))
        {
            return _currencyCodeAdminUpdateService
                .Add([currencyCode], scheduler)
                .Select(_ => CreateFxCurveAction(viewModel, scheduler))
                .Switch();
        }

        return CreateFxCurveAction(viewModel, scheduler);
    }

    public IObservable<AdminApiActionCompleted> UpdateFxCurveDefinition(FxCurveViewModel viewModel,
                                                                        int fxCurveId, IScheduler scheduler)
    {
        // A null PeriodCount is sent as 0. Both currency codes must be set, since their Id is read
        // directly.
        var updateAction = new ManageFxCurveDefinitionAction(
            OperationType.Update, fxCurveId,
            viewModel.BaseCurrencyCode.Id, viewModel.QuoteCurrencyCode.Id,
            viewModel.PeriodCount.GetValueOrDefault());

        return _manageFxCurveDefinitionActionService.Update(updateAction, scheduler);
    }

    private IObservable<AdminApiActionCompleted> CreateFxCurveAction(FxCurveViewModel viewModel, IScheduler scheduler)
    {
        // Create passes 0 as the curve id, where Update passes the caller's fxCurveId.
        var updateAction = new ManageFxCurveDefinitionAction(
            OperationType.Create, 0,
            viewModel.BaseCurrencyCode.Id, viewModel.QuoteCurrencyCode.Id,
            viewModel.PeriodCount.GetValueOrDefault());

        return _manageFxCurveDefinitionActionService.Update(updateAction, scheduler);
    }

    private static bool RequiresAddCurrencyCode(FxCurveViewModel viewModel, CurrencyCode currencyCode)
    {
        // Example: with base EUR, quote USD and a currencyCode of EUR, this gives true, so the
        // code is added first. A null currencyCode, or one matching neither side, gives false. The
        // comparison is case-sensitive.
        return currencyCode != null &&
               (viewModel.BaseCurrencyCode.Code.Equals(currencyCode.Code, StringComparison.InvariantCulture) ||
                viewModel.QuoteCurrencyCode.Code.Equals(currencyCode.Code, StringComparison.InvariantCulture));
    }
}
