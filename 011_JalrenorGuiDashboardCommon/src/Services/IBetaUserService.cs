/*
 * Disposable service streaming whether the current user is a beta user.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface IBetaUserService : IDisposable {
    IObservable<bool> IsBetaUser { get; }
}
