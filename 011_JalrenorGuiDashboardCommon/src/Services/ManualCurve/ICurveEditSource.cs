namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

public interface ICurveEditSource {
    /// <summary>
    /// The property is settable, so the stream can be assigned after the source is created.
    /// </summary>
    IObservable<bool> ManualCurveChanged { get; set; }
}
