// Stand-in for the DevExpress spreadsheet command layer: the plain UI state a command is run with.
namespace DevExpress.Utils.Commands;

public class DefaultCommandUIState : ICommandUIState
{
    public bool Enabled { get; set; } = true;
}
