/*
 * Shows one pending manual price curve draft read-only and labels it as a new curve or a
 * modification of an existing one. The draft is the one named by the approvals navigation service.
 * The constructor fills the combo choices, starts the curve control service feeds and wires the
 * commands. The view's initialize command then runs Initialize, which needs ManualCurveDraftParams
 * to be set. Initialize combines currency codes, curve groups, product definitions and the draft
 * definition, transforms the draft into the editor and compares it with the active curve whose
 * PendingCurveId points at it. Subscriptions live in one CompositeDisposable, which Initialize and
 * Dispose release.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Data;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Controllers;

public interface IManualCurveDraftController : IDisposable
{
    ManualCurveDraftViewModel ViewModel { get; }
}

public sealed class ManualCurveDraftController : IManualCurveDraftController
{
    private readonly ICurveApprovalsNavigationService _navigationService;
    private readonly ICurveControlService _curveControlService;
    private readonly ISchedulerProvider _schedulerProvider;
    private const string NewCurve = "New Curve";
    private const string Modification = "Modification";

    /// <summary>
    /// Holds the subscriptions made by the latest Initialize call; it is null until that first
    /// runs.
    /// </summary>
    private CompositeDisposable? _disposables;
    private bool _disposed;

    public ManualCurveDraftViewModel ViewModel { get; } = new();

    public ManualCurveDraftController(
        ICurveApprovalsNavigationService navigationService,
        ICurveControlService curveControlService,
        ISchedulerProvider schedulerProvider)
    {
        _navigationService = navigationService;
        _curveControlService = curveControlService;
        _schedulerProvider = schedulerProvider;
        ViewModel.NavigateBackCommand = new DelegateCommand(OnNavigateBack);
        PopulateEnumComboItems();
        _curveControlService.SubscribeCurrencyCodes();
        _curveControlService.SubscribeCurveGroups();
        _curveControlService.SubscribeProductDefinitions();
        // Loading waits for this command, so each time it runs the subscriptions are rebuilt for
        // the draft now in the navigation parameters.
        ViewModel.ManualCurve.InitializeCommand = new DelegateCommand(Initialize);
        ViewModel.ManualCurve.IsReadonly = true;
    }

    [ExcludeFromCodeCoverage]
    ~ManualCurveDraftController() => Dispose(false);

    /// <summary>
    /// Property-injected and null until the container sets it; PopulateCurve uses it, so it must be
    /// set before the combined stream first emits.
    /// </summary>
    [Inject]
    public IManualPriceCurveTransformer Transformer { get; set; } = null!;

    [Inject]
    public IDraftCurveChangesService DraftCurveChangesService { get; set; } = null!;

    [Inject]
    public IDraftCurveChangesParser DraftCurveChangesParser { get; set; } = null!;

    private void PopulateEnumComboItems()
    {
        ViewModel.ManualCurve.CurveTypes = Enum.GetValues<CurveType>();
        // Unspecified is left out of both choices; curve types keep every value.
        ViewModel.ManualCurve.CurveRegions = Enum.GetValues<CurveRegion>().Except(new[] { CurveRegion.Unspecified }).ToList();
        ViewModel.ManualCurve.UnitsOfMeasure = Enum.GetValues<UnitOfMeasure>().Except(new[] { UnitOfMeasure.Unspecified }).ToList();
    }

    private void Initialize()
    {
        // Disposing the previous set first means running Initialize for another draft drops the
        // old streams rather than leaving both writing to the view model.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        // The disposable set has already been replaced when this throws, so a failed call leaves
        // an empty set behind.
        if (_navigationService.ManualCurveDraftParams == null)
        {
            throw new InvalidOperationException("ManualCurveDraftParams cannot be null");
        }

        // Clearing these stops the previous draft's changes and label from showing until the new
        // data arrives.
        ClearDraftChanges();
        ViewModel.ActionDescription = null;
        ViewModel.ActionedBy = _navigationService.ManualCurveDraftParams.UserName;

        var curveGroups = _curveControlService.CurveGroups
            .Where(groups => groups != null)
            .ObserveOn(_schedulerProvider.Dispatcher);

        var currencyCodes = ObserveCurrencyCodes();

        var productDefinitions = ObserveProductDefinitions();

        var priceCurveDefinition = ObservePriceCurveDefinitionItem(_navigationService.ManualCurveDraftParams.Id);

        // CombineLatest emits only once all four sources have produced a value, then again
        // whenever any of them emits. Only the curve groups and the definition are passed on. The
        // other two sources' callbacks have already filled the editor's lists by the time
        // PopulateCurve runs.
        currencyCodes
            .CombineLatest(curveGroups, productDefinitions, priceCurveDefinition, (_, cgs, _, pcd) => (cgs, pcd.CurveDefinition))
            .Subscribe(x => PopulateCurve(x.Item1, x.Item2))
            .AddTo(_disposables);
    }

    /// <summary>
    /// Observable.Create gives each subscriber its own subscription to the service feed, ended by
    /// the returned disposer. Non-null lists are wrapped as items, stored on the editor on the
    /// dispatcher scheduler, then forwarded.
    /// </summary>
    private IObservable<List<CurrencyCodeItem>> ObserveCurrencyCodes()
    {
        return Observable.Create<List<CurrencyCodeItem>>(obs =>
        {
            var subscription = _curveControlService.CurrencyCodes
                .Where(c => c != null)
                .Select(currencies => currencies!.Select(ccy => new CurrencyCodeItem(ccy)).ToList())
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(values =>
                {
                    ViewModel.ManualCurve.CurrencyCodes = values;
                    obs.OnNext(values);
                });

            return () => subscription.Dispose();
        });
    }

    private IObservable<List<ProductDefinition>> ObserveProductDefinitions()
    {
        return Observable.Create<List<ProductDefinition>>(obs =>
        {
            var subscription = _curveControlService.ProductDefinitions
                .Where(c => c != null)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(values =>
                {
                    // The editor gets wrapped items, while the raw definitions are what is
                    // forwarded downstream.
                    ViewModel.ManualCurve.ProductDefinitions = values!.Select(p => new ProductDefinitionItem(p)).ToList();
                    obs.OnNext(values);
                });

            return () => subscription.Dispose();
        });
    }

    /// <summary>
    /// Each list yields the definition whose Id equals the draft id; a list without it yields
    /// nothing, so the combined stream keeps waiting until the draft appears.
    /// </summary>
    private IObservable<PriceCurveDefinitionStatusItem> ObservePriceCurveDefinitionItem(int id)
    {
        return Observable.Create<PriceCurveDefinitionStatusItem>(obs =>
        {
            var subscription = _curveControlService.PriceCurveDefinitions
                .Where(curves => curves != null)
                .Select(curves => curves!.FirstOrDefault(c => c.Id == id))
                .Where(curve => curve is not null)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(curve =>
                {
                    var item = new PriceCurveDefinitionStatusItem(curve!, isDraftOtherUser: true);
                    // The editor's curve list is replaced by a one-item view holding only this
                    // draft, which is also selected.
                    ViewModel.ManualCurve.PriceCurveDefinitions = new CollectionView(new[] { item });
                    ViewModel.ManualCurve.SelectedCurveDefinitionStatus = item;
                    obs.OnNext(item!);
                });

            return () => subscription.Dispose();
        });
    }

    private void PopulateCurve(List<CurveGroup>? curveGroups, PriceCurveDefinition priceCurveDefinition)
    {
        // The null-forgiving operator relies on the filter in Initialize, which drops null
        // curve-group lists.
        Transformer.TransformPriceCurve(ViewModel.ManualCurve, priceCurveDefinition, curveGroups!);
        UpdateFromActive(ViewModel.ManualCurve, priceCurveDefinition.Id);
    }

    private void UpdateFromActive(ManualCurveEditorViewModel manualCurve, int id)
    {
        // Read from a snapshot, not a stream, so a change in active curves has no effect until one
        // of the four sources emits again.
        var activeCurve = _curveControlService.GetPriceCurveDefinitionsSnapshot()
            .FirstOrDefault(curve => curve.PendingCurveId == id);

        // A draft with no active curve pointing at it is labelled "New Curve". The DraftChanges
        // already present are left unchanged.
        if (activeCurve == null)
        {
            ViewModel.ActionDescription = NewCurve;
            return;
        }

        // For an active curve named Brent this gives "Modification - Brent".
        ViewModel.ActionDescription = $"{Modification} - {activeCurve.Name}";

        // The changes are taken between the transformed draft and the active curve, then parsed
        // into the form the editor shows.
        Dictionary<string, object> changes = DraftCurveChangesService.GetDraftCurveChanges(manualCurve.ManualPriceCurve, activeCurve);
        manualCurve.DraftChanges = DraftCurveChangesParser.ParseChanges(changes);
    }

    private void ClearDraftChanges() => ViewModel.ManualCurve.DraftChanges = new Dictionary<string, object>();

    private void OnNavigateBack() => _navigationService.NavigateBack();

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// The finalizer passes false and skips the managed subscriptions; the _disposed flag makes
    /// repeat calls do nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
