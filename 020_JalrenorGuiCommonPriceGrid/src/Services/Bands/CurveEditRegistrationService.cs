/*
 * Keeps one edit source per curve id registered with the curve edit lookup monitor. Each source is
 * fed by a band's CanUndoChanges. Registering a curve again replaces its earlier source.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

/// <summary>
/// Registers a band's CanUndoChanges, as the curve's edit flag, with the curve edit monitor.
/// </summary>
internal sealed class CurveEditRegistrationService : ICurveEditRegistrationService
{
    private readonly ICurveEditLookupMonitor _curveEditLookupMonitor;
    /// <summary>
    /// Remembers each source, so that unregistering hands the monitor the same instance it was
    /// given. The dictionary has no locking.
    /// </summary>
    private readonly Dictionary<int, ICurveEditSource> _sources = new();

    public CurveEditRegistrationService(ICurveEditLookupMonitor curveEditLookupMonitor)
    {
        _curveEditLookupMonitor = curveEditLookupMonitor;
    }

    public void RegisterCurve(ICanUndoChanges band, int curveId)
    {
        // Unregisters first, so registering the same curve twice leaves the monitor with one
        // source, not two.
        UnRegisterCurve(curveId);
        // StartWith gives the monitor the band's current flag at once; each later change of
        // CanUndoChanges follows it.
        var source = new CurveEditSource
        {
            ManualCurveChanged = band.ObservePropertyChanged(b => b.CanUndoChanges)
                .Select(b => b.CanUndoChanges)
                .StartWith(band.CanUndoChanges)
        };
        _sources[curveId] = source;
        _curveEditLookupMonitor.RegisterCurveEditSource(curveId, source);
    }

    public void UnRegisterCurve(int curveId)
    {
        // An id that was never registered, or was already removed, is ignored.
        if (_sources.Remove(curveId, out var source))
        {
            _curveEditLookupMonitor.UnRegisterCurveEditSource(curveId, source);
        }
    }
}
