using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.Markets.Common.Controllers;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Tests.Support;
using JalrenorServer;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.MarketsCommon;

/// <summary>
/// One markets page wired as the markets dashboard wires it: filter dialog, user markets, update
/// reasons and the page's saved filter.
/// </summary>
internal sealed class MarketsPage : IDisposable
{
    private readonly CompositeDisposable _services;

    public const int PageNumber = 1;
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    public static readonly LinkedCurve Brent = new(1, PriceCurveDefinitionType.PriceCurve);
    public static readonly LinkedCurve Gasoil = new(2, PriceCurveDefinitionType.PriceCurve);

    /// <summary>
    /// The markets pages list only curves whose product prices by expiry dates (in the seed, Gasoil's), so Brent and
    /// the Brent manual curve are made so on the server before the client connects.
    /// </summary>
    public static async Task<DashboardTestHost> StartHostAsync()
    {
        var host = await DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<MarketsCommonModule>();
            s.AddTransient<IRemovePriceBandService, RemovePriceBandService>();
        }, connect: false);
        host.State.PriceCurveDefinitions = host.State.PriceCurveDefinitions.Select(c => c.Id is 1 or 3
            ? AdminWrites.Clone(c, new { ProductDefinition = new { PricingTenorGroup = PricingTenorGroupType.ExpiryDates } }) : c).ToList();
        host.Get<IInitializeConnectionsService>().InitializeConnections();
        await host.Get<ICurveControlService>().CurrentUser.FirstAsync().Timeout(TimeSpan.FromSeconds(20));
        return host;
    }

    public MarketsPage(DashboardTestHost host, params LinkedCurve[] shown)
    {
        Settings = host.Get<IDashboardSettingsService>();
        Settings.InitializeWithDefaultSettings(PageNumber);
        Settings.UpdateFilterSettings(shown.Select(c => new FilterSettingsItem(c)).ToList(), PageNumber, false);
        Settings.LoadSettings();

        Filter = host.Get<IServiceFactory<IMarketsFilterViewModelController>>().Create();
        Filter.ViewModel.ToolBar = new PriceGridToolBarViewModel(Disposable.Empty) { PageNumber = PageNumber };
        RemoveBand = host.Get<IRemovePriceBandService>();
        var manualFilterChanged = host.Get<IServiceFactory<IManualFilterChangedService>>().Create();
        Markets = host.Get<IServiceFactory<IUserMarketsWithSettingsService>>().Create();
        Reasons = host.Get<IServiceFactory<IUserMarketsUpdateReasonService>>().Create();
        var updateSettings = host.Get<IServiceFactory<IUserMarketsUpdateSettingsService>>().Create();

        // Made by factories as the markets page makes them, so the page disposes them, not the container.
        _services = new CompositeDisposable(updateSettings, Reasons, Markets, Filter, manualFilterChanged);
        Markets.Initialize(PageNumber, Filter.DataSource, manualFilterChanged, RemoveBand);
        Reasons.Initialize(Markets);
        updateSettings.Initialize(Reasons, PageNumber);
        Filter.Initialize(Markets, manualFilterChanged);
    }

    public IDashboardSettingsService Settings { get; }
    public IMarketsFilterViewModelController Filter { get; }
    public IRemovePriceBandService RemoveBand { get; }
    public IUserMarketsWithSettingsService Markets { get; }
    public IUserMarketsUpdateReasonService Reasons { get; }

    /// <summary>
    /// The page's markets once a list gave <paramref name="reason"/>. Subscribed after the page's services, so they
    /// have all handled the list; the test goes on off the emitting thread, as the view's commands come from the UI
    /// thread and never from inside an emission. Asked for before the change that gives the list: a list still being
    /// handled on another thread when asked would be seen here before its reason is set. The reason is read off the
    /// thread that gave the list: both streams replay to a new subscriber while holding their subject, so reading it
    /// there, while the test asks for the next list on another thread, could make each thread wait for the other's.
    /// </summary>
    public Task<UserMarketsFilterArgs> Next(UserMarketsFilterUpdateReason reason) =>
        Markets.UserMarkets.Where(m => m != null).ObserveOn(TaskPoolScheduler.Default).SelectMany(_ => Reasons.UserMarketsFilter.Take(1))
            .FirstAsync(a => a.Reason == reason).Timeout(Wait).ObserveOn(TaskPoolScheduler.Default).ToTask();

    public IEnumerable<LinkedCurve> SavedFilter() =>
        Settings.GetDashboardSettingsForPage(PageNumber)!.PriceGridSettings.PriceColumnSettings.Select(c => c.LinkedCurve);

    public void Dispose() => _services.Dispose();
}
