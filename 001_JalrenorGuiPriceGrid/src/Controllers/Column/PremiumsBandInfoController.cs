/*
 * Builds and drives the premiums band of the price grid. The constructor creates the band view
 * model with separate Bid and Ask margin column infos and hands that view model to the live
 * premiums service and the monitor. It then watches view-model properties: SubscribeUpdates
 * switches live updates on or off, and each Can* flag refreshes the matching command on both
 * columns. Command handlers work on the price cells reached through ViewModel.Details() and call
 * into property-injected services. Disposal tears down these subscriptions along with the two
 * services passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Exceptions;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Commands;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;
using Jalrenor.Gui.PriceGrid.Services.Command;
using Jalrenor.Gui.PriceGrid.Services.Premiums;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using Exception = System.Exception;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal sealed class PremiumsBandInfoController : IPremiumsBandInfoController, IDisposable
{
    private readonly ILivePriceTenorPremiumsService _tenorPremiumsService;
    private readonly ITenorPremiumsMonitor _tenorPremiumsMonitor;

    /// <summary>
    /// Holds the property-change subscriptions made in the constructor.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();
    /// <summary>
    /// Holds the subscription of the current premiums update request. Assigning a new one disposes
    /// the previous one.
    /// </summary>
    private readonly SerialDisposable _tenorPremiumsUpdateDisposable = new();

    private bool _disposed;

    public PremiumsBandInfoController(ILivePriceTenorPremiumsService tenorPremiumsService,
        ITenorPremiumsMonitor tenorPremiumsMonitor)
    {
        _tenorPremiumsService = tenorPremiumsService;
        _tenorPremiumsMonitor = tenorPremiumsMonitor;

        // The Bid and Ask columns get separate command instances that share the same handlers and
        // can-execute predicates. For this reason, every Can* change below has to refresh both of
        // them.
        ViewModel = new PremiumsBandInfo(this)
        {
            BidMarginColumnInfo = new ColumnInfo(ColumnType.Margin)
            {
                Header = "Bid",
                SetMarginParentCommand = new DelegateCommand(OnSetMarginParentCommand, () => ViewModel.CanSetMarginParent),
                SetMarginChildrenCommand = new DelegateCommand(OnSetMarginChildrenCommand, () => ViewModel.CanSetMarginChildren),
                SetMarginChildrenBelowParentCommand = new DelegateCommand(OnSetMarginChildrenBelowParentCommand,
                    () => ViewModel.CanSetMarginChildrenBelowParent),
                ClearMarginDependenciesCommand = new DelegateCommand(OnClearMarginDependenciesCommand,
                    () => ViewModel.CanClearMarginDependencies),
            },
            AskMarginColumnInfo = new ColumnInfo(ColumnType.Margin)
            {
                Header = "Ask",
                SetMarginParentCommand = new DelegateCommand(OnSetMarginParentCommand, () => ViewModel.CanSetMarginParent),
                SetMarginChildrenCommand = new DelegateCommand(OnSetMarginChildrenCommand, () => ViewModel.CanSetMarginChildren),
                SetMarginChildrenBelowParentCommand = new DelegateCommand(OnSetMarginChildrenBelowParentCommand,
                    () => ViewModel.CanSetMarginChildrenBelowParent),
                ClearMarginDependenciesCommand = new DelegateCommand(OnClearMarginDependenciesCommand,
                    () => ViewModel.CanClearMarginDependencies),
            },
            ScrollToMarginErrorsCommand = new DelegateCommand(OnScrollToMarginErrorsCommand),
            UndoPremiumsCommand = new DelegateCommand(OnUndoPremiumsCommand),
            UpdatePremiumsCommand = new DelegateCommand(OnUpdatePremiumsCommand),
        };

        // The services are attached before the SubscribeUpdates watchers exist, so they already
        // hold the view model when the first subscribe request arrives.
        _tenorPremiumsService.AttachBandInfo(ViewModel);
        _tenorPremiumsMonitor.AttachBandInfo(ViewModel);

        // This subscription and the next one watch the same property and split on its value: true
        // subscribes both services to live updates, and false unsubscribes them.
        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(_ => OnSubscribeUpdates())
            .AddTo(_disposables);
        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => OnUnsubscribeUpdates())
            .AddTo(_disposables);

        ViewModel
            .ObservePropertyChanged(vm => vm.CanSetMarginParent)
            .Subscribe(_ => OnCanSetMarginParent())
            .AddTo(_disposables);
        ViewModel
            .ObservePropertyChanged(vm => vm.CanSetMarginChildren)
            .Subscribe(_ => OnCanSetMarginChildren())
            .AddTo(_disposables);
        ViewModel
            .ObservePropertyChanged(vm => vm.CanSetMarginChildrenBelowParent)
            .Subscribe(_ => OnCanSetMarginChildrenBelowParent())
            .AddTo(_disposables);
        ViewModel
            .ObservePropertyChanged(vm => vm.CanClearMarginDependencies)
            .Subscribe(_ => OnCanClearMarginDependencies())
            .AddTo(_disposables);
    }

    /// <summary>
    /// These services are set by property injection after construction, and they stay null until
    /// then. Only the command handlers use them, so no command may run before injection has
    /// happened.
    /// </summary>
    [Inject]
    public ITenorPremiumsCommandService TenorPremiumsCommandService { get; set; } = null!;

    [Inject]
    public ITenorPremiumsUpdateCommandService TenorPremiumsUpdateCommandService { get; set; } = null!;

    [Inject]
    public ITenorPremiumCellGroupingService TenorPremiumCellGroupingService { get; set; } = null!;

    [Inject]
    public ITenorPremiumRevertMarginsService RevertMarginsService { get; set; } = null!;

    [Inject]
    public IPopupNotificationService PopupNotificationService { get; set; } = null!;

    [Inject]
    public IErrorMessageDialogService ErrorMessageDialogService { get; set; } = null!;

    [Inject]
    public IScrollToMarginErrorsService ScrollToMarginErrorsService { get; set; } = null!;

    public PremiumsBandInfo ViewModel { get; }

    private void OnSubscribeUpdates()
    {
        _tenorPremiumsService.SubscribeUpdates();
        _tenorPremiumsMonitor.SubscribeUpdates();
    }

    private void OnUnsubscribeUpdates()
    {
        _tenorPremiumsService.UnsubscribeUpdates();
        _tenorPremiumsMonitor.UnsubscribeUpdates();
    }

    /// <summary>
    /// DelegateCommand caches nothing, but the UI only re-queries CanSetMarginParent after
    /// RaiseCanExecuteChanged, so both column copies are told to re-query.
    /// </summary>
    private void OnCanSetMarginParent()
    {
        ((DelegateCommandBase)ViewModel.BidMarginColumnInfo.SetMarginParentCommand).RaiseCanExecuteChanged();
        ((DelegateCommandBase)ViewModel.AskMarginColumnInfo.SetMarginParentCommand).RaiseCanExecuteChanged();
    }

    private void OnCanSetMarginChildren()
    {
        ((DelegateCommandBase)ViewModel.BidMarginColumnInfo.SetMarginChildrenCommand).RaiseCanExecuteChanged();
        ((DelegateCommandBase)ViewModel.AskMarginColumnInfo.SetMarginChildrenCommand).RaiseCanExecuteChanged();
    }

    private void OnCanSetMarginChildrenBelowParent()
    {
        ((DelegateCommandBase)ViewModel.BidMarginColumnInfo.SetMarginChildrenBelowParentCommand).RaiseCanExecuteChanged();
        ((DelegateCommandBase)ViewModel.AskMarginColumnInfo.SetMarginChildrenBelowParentCommand).RaiseCanExecuteChanged();
    }

    private void OnCanClearMarginDependencies()
    {
        ((DelegateCommandBase)ViewModel.BidMarginColumnInfo.ClearMarginDependenciesCommand).RaiseCanExecuteChanged();
        ((DelegateCommandBase)ViewModel.AskMarginColumnInfo.ClearMarginDependenciesCommand).RaiseCanExecuteChanged();
    }

    private void OnSetMarginParentCommand()
    {
        TenorPremiumsCommandService.UpdateMarginParent(ViewModel.Details().PriceCells());
    }

    private void OnSetMarginChildrenCommand()
    {
        TenorPremiumsCommandService.UpdateMarginChildren(ViewModel.Details().PriceCells());
    }

    private void OnSetMarginChildrenBelowParentCommand()
    {
        TenorPremiumsCommandService.UpdateMarginChildrenBelowParent(ViewModel.Details().PriceCells());
    }

    private void OnClearMarginDependenciesCommand()
    {
        TenorPremiumsCommandService.ClearMarginDependencies(ViewModel.Details().PriceCells());
    }

    private void OnScrollToMarginErrorsCommand()
    {
        ScrollToMarginErrorsService.ScrollToMarginErrors(ViewModel);
    }

    /// <summary>
    /// Only premiums whose model allows margins to be applied are reverted to their server values,
    /// and dependencies are then cleared for that same filtered set. Reverting runs before the
    /// dependency clear.
    /// </summary>
    private void OnUndoPremiumsCommand()
    {
        var premiums = ViewModel.Details().PriceCells().Select(cell => cell.TenorPremium)
            .Where(premium => premium.Model().CanApplyMargins).ToList();
        premiums.ForEach(RevertMarginsService.RevertToServerValues);
        TenorPremiumCellGroupingService.ClearDependencies(premiums);
    }

    /// <summary>
    /// The cell list is read once and captured, so the same cells get their busy flags cleared in
    /// the completion or error handler even if Details changes meanwhile. The linked curve,
    /// however, is read again at call time.
    /// </summary>
    private void OnUpdatePremiumsCommand()
    {
        var priceCells = ViewModel.Details().PriceCells();
        // Marks every bid and ask margin busy before the request, and both the success and error
        // paths clear them. If a second update replaces this subscription, this request's handlers
        // no longer run, and the newer request's handlers clear the flags instead.
        SetPriceCellsIsBusy(priceCells, true);
        _tenorPremiumsUpdateDisposable.Disposable = TenorPremiumsUpdateCommandService
            .UpdatePremiums(ViewModel.Details().LinkedCurve, priceCells)
            .SubscribeWithEx(
                _ => OnServerUpdateCompleted(priceCells, "Tenor Premiums Updated"),
                ex => OnServerUpdateError(ex, priceCells, "Tenor Premiums Update Failed"));
    }

    private void OnServerUpdateCompleted(List<PriceCellViewModel> priceCells, string message)
    {
        SetPriceCellsIsBusy(priceCells, false);
        PopupNotificationService.SendPopupNotification(message);
    }

    /// <summary>
    /// Clears the busy flags first, then shows an error dialog headed by the given text.
    /// </summary>
    private void OnServerUpdateError(Exception ex, List<PriceCellViewModel> priceCells, string header)
    {
        SetPriceCellsIsBusy(priceCells, false);
        // A PricingFailuresMessagesException wrapped as the inner exception supplies its list of
        // failure messages. Any other exception yields a single message taken from the outer
        // exception.
        var messages = ex.InnerException is PricingFailuresMessagesException pfme
            ? pfme.PricingFailures
            : new[] { ex.Message };
        var args = new ErrorMessageDialogArgs(header, messages, true);
        ErrorMessageDialogService.ShowDialog(args);
    }

    private static void SetPriceCellsIsBusy(List<PriceCellViewModel> priceCells, bool value)
    {
        priceCells.ForEach(cell =>
        {
            cell.TenorPremium.BidMargin.IsBusy = value;
            cell.TenorPremium.AskMargin.IsBusy = value;
        });
    }

    /// <summary>
    /// Disposes the managed resources and suppresses finalization, so the finalizer does not run a
    /// second time.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The _disposed flag makes repeated calls do nothing. Managed objects, including the two
    /// services this controller owns, are disposed only on the explicit path, not from the
    /// finalizer.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables.Dispose();
            _tenorPremiumsService.Dispose();
            _tenorPremiumsMonitor.Dispose();
        }
        _disposed = true;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~PremiumsBandInfoController()
    {
        Dispose(false);
    }
}
