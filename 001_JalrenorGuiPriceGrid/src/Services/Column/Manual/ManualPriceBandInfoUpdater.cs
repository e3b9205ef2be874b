/*
 * Derives a manual price band's summary state from its set of manual overrides. SubscribeUpdates
 * takes an update stream and the override list. StartWith emits the list first, so the band is
 * evaluated immediately, and the state is then recomputed on each non-null update. Each pass marks
 * every override in the list as changed and in edit when any update carries a manual change. It
 * also sets the band's validation, undo and update flags from whether all updates are valid.
 * AttachBandInfo must be called first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class ManualPriceBandInfoUpdater : IManualPriceBandInfoUpdater
{
    private CompositeDisposable _disposables;
    private ManualPriceBandInfo _bandInfo;

    public void AttachBandInfo(ManualPriceBandInfo bandInfo)
    {
        _bandInfo = bandInfo;
    }

    public void SubscribeUpdates(IObservable<IList<ManualOverrideViewModel>> updates, IList<ManualOverrideViewModel> overrides)
    {
        // Disposing the previous subscription lets SubscribeUpdates be called again without two
        // streams writing to the band.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        updates.StartWith(overrides)
            .Where(o => o != null)
            .Subscribe(u =>
            {
                UpdateFromCalculations(u, overrides);
            }).AddTo(_disposables);
    }

    public void UnsubscribeUpdates()
    {
        _disposables?.Dispose();
    }

    private void UpdateFromCalculations(IList<ManualOverrideViewModel> updates, IList<ManualOverrideViewModel> manualCells)
    {
        // For an empty list, Any gives false and All gives true, so the band ends up valid with
        // nothing to undo or update.
        var hasOverrides = updates.Any(cell => cell.HasManualChange);
        var noErrors = updates.All(cell => cell.IsValid);

        // The flags are written to the list passed to SubscribeUpdates, while the tests above read
        // the emitted update list, and the two lists need not be the same.
        foreach (var m in manualCells)
        {
            m.CurveOverridesChanged = hasOverrides;
            m.Model().IsInEdit = hasOverrides;
        }

        if (noErrors)
        {
            _bandInfo.ValidOverrides = true;
            _bandInfo.HasErrors = false;
            _bandInfo.ValidationText = null;
        }
        else
        {
            _bandInfo.ValidOverrides = false;
            _bandInfo.HasErrors = true;
            // Any invalid cell produces this same fixed text, whatever the cause.
            _bandInfo.ValidationText = "Missing Price";
        }

        _bandInfo.CanUndoChanges = hasOverrides;
        // For example, one changed cell with all cells valid gives CanUndoChanges true and
        // CanUpdateOverrides true. One changed cell plus one invalid cell gives CanUndoChanges
        // true and CanUpdateOverrides false. The non-short-circuit & gives the same result as &&.
        _bandInfo.CanUpdateOverrides = hasOverrides & noErrors;
    }
    

    #region IDisposable pattern

    /// <summary>
    /// Finalizer
    /// </summary>
    [ExcludeFromCodeCoverage]
    ~ManualPriceBandInfoUpdater()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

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
