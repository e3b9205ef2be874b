/*
 * Client kind the application reports to the server; Dashboard is its only member.
 */
namespace Jalrenor.DataContracts;

public enum WebSocketClientType
{
    Dashboard
}
