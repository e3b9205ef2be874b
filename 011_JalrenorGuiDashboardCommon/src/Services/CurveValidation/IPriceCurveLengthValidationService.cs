/*
 * Disposable source of curve length error message lists, streamed as observables.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;

public interface IPriceCurveLengthValidationService : IDisposable {
    IObservable<List<string>> CurveLengthErrors { get; }
}
