/*
 * Reverts edits on a list of publisher rows, given the current user id and the known users.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

public interface IUndoChangesService
{
    void UndoChanges(IList<CurvePublisherViewModel> curvePublishers, int userId, IList<User> users);
}
