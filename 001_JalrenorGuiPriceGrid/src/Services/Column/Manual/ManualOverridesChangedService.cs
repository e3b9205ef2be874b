/*
 * Tracks manual mid-price edits on the monthly rows of one manual price band and republishes the
 * band's monthly overrides after each edit. AttachBandInfo must be called before SubscribeUpdates.
 * SubscribeUpdates takes a snapshot of the monthly cells that carry a manual override and watches
 * each one's MidPrice. Each qualifying change runs the changed calculator on the edited cell, then
 * the validation calculator across the whole snapshot, then pushes that same list through
 * ManualOverrides. UnsubscribeUpdates and Dispose drop the per-cell subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual.Calculators;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class ManualOverridesChangedService : IManualOverridesChangedService
{
    private readonly IManualOverridesChangedCalculator _changedCalculator;
    private readonly IManualOverridesValidationCalculator _validationCalculator;

    /// <summary>
    /// Seeded with null, so a new subscriber to ManualOverrides first receives null until the first
    /// edit is processed, and consumers have to skip it.
    /// </summary>
    private readonly BehaviorSubject<List<ManualOverrideViewModel>> _manualOverrides = new(null);

    private CompositeDisposable _disposables;
    private ManualPriceBandInfo _bandInfo;
    private List<ManualOverrideViewModel> _manualCells;

    public ManualOverridesChangedService(IManualOverridesChangedCalculator changedCalculator,
        IManualOverridesValidationCalculator validationCalculator)
    {
        _changedCalculator = changedCalculator;
        _validationCalculator = validationCalculator;
    }

    public IObservable<List<ManualOverrideViewModel>> ManualOverrides => _manualOverrides.AsObservable();

    public void AttachBandInfo(ManualPriceBandInfo bandInfo)
    {
        _bandInfo = bandInfo;
    }

    public void SubscribeUpdates()
    {
        // Disposing the previous set lets SubscribeUpdates be called again without stacking
        // duplicate handlers on the same cells.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        // The snapshot is taken once per subscribe and keeps only Monthly rows whose
        // ManualOverride is non-null. Cells added to the band later are not watched until
        // SubscribeUpdates runs again.
        _manualCells = _bandInfo.Details().PriceCells()
            .Where(pc => pc.PriceCellInfo().TenorType is RowTenorType.Monthly && pc.ManualOverride != null)
            .Select(pc => pc.ManualOverride)
            .ToList();

        // A change made while the cell model's SubscribeUpdates flag is false is dropped and
        // triggers no recalculation.
        _manualCells.ForEach(viewModel => viewModel.ObservePropertyChanged(p => p.MidPrice)
            .Where(vm => vm.Model().SubscribeUpdates)
            .Subscribe(vm =>
            {
                OnMidPriceChanged(vm, _manualCells);
            })
            .AddTo(_disposables));
    }

    public void UnsubscribeUpdates()
    {
        // The field is not cleared, so a later SubscribeUpdates disposes the same
        // CompositeDisposable again, which is a no-op, and then replaces it.
        _disposables?.Dispose();
    }

    /// <summary>
    /// The order matters. The source's changed state is updated before validation runs over all
    /// cells, and the list is published only after both steps, so observers see results that are
    /// already computed.
    /// </summary>
    private void OnMidPriceChanged(ManualOverrideViewModel source, List<ManualOverrideViewModel> manualCells)
    {
        _changedCalculator.UpdateMidPriceChanged(source);
        _validationCalculator.ValidateOverrides(source, manualCells);
        _manualOverrides.OnNext(manualCells);
    }

    #region IDisposable pattern

    /// <summary>
    /// Finalizer
    /// </summary>
    [ExcludeFromCodeCoverage]
    ~ManualOverridesChangedService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The finalizer path passes false and skips the managed subscriptions. Only Dispose() releases
    /// them.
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

    private bool _disposed;

    #endregion
}
