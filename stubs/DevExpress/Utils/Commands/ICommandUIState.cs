// Stand-in for the DevExpress spreadsheet command layer: the state (enabled or not) a command reports for its menu item.
namespace DevExpress.Utils.Commands;

public interface ICommandUIState
{
    bool Enabled { get; set; }
}
