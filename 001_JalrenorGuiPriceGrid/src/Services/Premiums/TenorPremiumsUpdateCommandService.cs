/*
 * Saves edited tenor premiums from a price grid for one linked curve. The premium set id carried
 * by the monthly cells is validated, then the builder turns the cells into a publisher premium.
 * The result is sent as an add when that id is 0 and as an update otherwise, both on the task pool
 * scheduler. A current user snapshot is required, and the injected builder must be set before
 * UpdatePremiums runs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

internal sealed class TenorPremiumsUpdateCommandService : ITenorPremiumsUpdateCommandService
{
    private readonly ICurveControlService _curveControlService;

    private readonly IPublisherTenorPremiumUpdateService _publisherTenorPremiumUpdateService;

    private readonly ISchedulerProvider _schedulerProvider;

    private readonly CompositeDisposable _disposables = new();

    private bool _disposed;

    public TenorPremiumsUpdateCommandService(
        ICurveControlService curveControlService,
        IPublisherTenorPremiumUpdateService publisherTenorPremiumUpdateService,
        ISchedulerProvider schedulerProvider)
    {
        _curveControlService = curveControlService;
        _publisherTenorPremiumUpdateService = publisherTenorPremiumUpdateService;
        _schedulerProvider = schedulerProvider;
    }

    /// <summary>
    /// Set by property injection; UpdatePremiums calls it without a null check.
    /// </summary>
    [Inject]
    public IPublisherTenorPremiumBuilder PublisherTenorPremiumBuilder { get; set; }

    public IObservable<Unit> UpdatePremiums(
        LinkedCurve linkedCurve,
        IReadOnlyList<PriceCellViewModel> priceCells)
    {
        // The user id goes into the built premium, so saving without a snapshot is refused.
        if (_curveControlService.CurrentUserSnapshot == default)
        {
            throw new InvalidOperationException("Invalid User");
        }

        // Only monthly rows whose premium carries an id count, and duplicate ids collapse into
        // one.
        var ids = priceCells
            .Where(pc => pc.PriceCellInfo().TenorType == RowTenorType.Monthly)
            .Where(pc => pc.TenorPremium.Model().PublisherTenorPremiumId.HasValue)
            .Select(pc => pc.TenorPremium.Model().PublisherTenorPremiumId.Value)
            .Distinct()
            .ToArray();

        // Exactly one distinct id is required: cells with ids 5, 5 and 7 give {5, 7} and throw,
        // and so do cells where no monthly row has an id.
        if (ids.Length != 1)
        {
            throw new InvalidOperationException("Invalid Premiums");
        }

        var premiumId = ids[0];

        var premium = PublisherTenorPremiumBuilder.CreatePublisherTenorPremium(
            premiumId,
            linkedCurve.Id,
            _curveControlService.CurrentUserSnapshot.Id,
            priceCells);

        // Id 0 marks a set not yet stored, so it is added as a one-element batch; any other id
        // updates the existing set.
        return premiumId == 0
            ? _publisherTenorPremiumUpdateService.Add(new[] { premium }, _schedulerProvider.TaskPool)
            : _publisherTenorPremiumUpdateService.Update(premium, _schedulerProvider.TaskPool);
    }

    [ExcludeFromCodeCoverage]
    ~TenorPremiumsUpdateCommandService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        // Suppressing finalization first means a later finalizer never runs Dispose(false) on an
        // object that is already disposed.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // Repeated Dispose calls do nothing.
        if (_disposed)
        {
            return;
        }

        // From the finalizer, disposing is false and _disposables is left alone.
        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}
