namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

public interface ICurveEditLookupMonitor : IDisposable {
    /// <summary>
    /// Sources register and unregister per curve id, and each curve's edit flag is observed by that
    /// id.
    /// </summary>
    void RegisterCurveEditSource(int curveId, ICurveEditSource editSource);

    void UnRegisterCurveEditSource(int curveId, ICurveEditSource editSource);
    
    IObservable<bool> ObserveCurveEdit(int curveId);
}
