namespace Jalrenor.Gui.Common;

/// <summary>
/// Marks its state as updating from construction until Dispose.
/// </summary>
public sealed class TransactionContextStateManager : IDisposable
{
    private TransactionContextState? _state;

    public TransactionContextStateManager(TransactionContextState state)
    {
        _state = state;
        _state.Depth++;
    }

    public void Dispose()
    {
        if (_state == null)
            return;

        _state.Depth--;
        _state = null;
    }
}
