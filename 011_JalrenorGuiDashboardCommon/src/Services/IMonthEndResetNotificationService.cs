/*
 * Disposable service with a single Initialize entry point and no result.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services {
    public interface IMonthEndResetNotificationService : IDisposable {
        void Initialize();
    }
}
