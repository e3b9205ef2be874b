/*
 * Maps an environment name string to a log file path string.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services {
    public interface ILogFilePathService {
        string GetLogFilePath(string envName);
    }
}
