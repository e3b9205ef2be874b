using System;

namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

/// <summary>
/// Sources are added and removed one at a time, and HasChanges is the single combined flag.
/// </summary>
public interface ICurveEditSourcesCombined : IDisposable {
    IObservable<bool> HasChanges { get; }

    void AddEditSource(ICurveEditSource editSource);
    void RemoveEditSource(ICurveEditSource editSource);
}
