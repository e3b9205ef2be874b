// Stand-in for the DevExpress spreadsheet command layer: a command that updates its UI state and runs when enabled.
namespace DevExpress.Utils.Commands;

public abstract class Command
{
    public void Execute()
    {
        var state = new DefaultCommandUIState();
        UpdateUIState(state);
        if (state.Enabled)
            ForceExecute(state);
    }

    public virtual void ForceExecute(ICommandUIState state)
    {
    }

    public virtual void UpdateUIState(ICommandUIState state)
    {
    }
}
