/*
 * Asynchronous application shutdown that callers await as a Task.
 */
using System.Threading.Tasks;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application {
    public interface IApplicationShutdownService {
        Task Shutdown();
    }
}
