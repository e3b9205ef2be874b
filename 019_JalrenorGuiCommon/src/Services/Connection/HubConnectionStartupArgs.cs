namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// One report of a hub connection's start-up: its progress, or the fatal error that ended it.
/// </summary>
public class HubConnectionStartupArgs
{
    public HubConnectionStartupArgs(HubConnectingState connectingState)
    {
        ConnectingState = connectingState;
    }

    public HubConnectionStartupArgs(FatalHubConnectionError fatalError, string errorMessage)
    {
        ConnectingState = HubConnectingState.Failed;
        IsFatalError = true;
        FatalError = fatalError;
        ErrorMessage = errorMessage;
    }

    public HubConnectingState ConnectingState { get; }

    public bool IsFatalError { get; }

    public FatalHubConnectionError FatalError { get; }

    public string? ErrorMessage { get; }

    public override string ToString() => $"{ConnectingState} {FatalError} {ErrorMessage}";
}
