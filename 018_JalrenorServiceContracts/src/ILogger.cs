/*
 * Logging contract the program codes against, with plain, exception and format overloads of Error.
 */
namespace Jalrenor.ServiceContracts;

public interface ILogger
{
    void Info(string message);
    void Warn(string message);
    void Error(string message);
    void Error(string message, Exception exception);
    void Error(string format, params object[] args);
}
