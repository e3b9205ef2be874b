/*
 * Exposes the read-only name plus the draft and approval flags of a curve definition list item.
 */
namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public interface ICurveDefinitionItem
{
    string Name { get; }
    bool IsDraftCurrentUser { get; }
    bool IsDraftOtherUser { get; }
    bool IsDraft { get; }
    bool IsActivePendingApproval { get; }
}
