/*
 * Builds a copy of a user in which the chat tenor selections for one curve are replaced by the
 * tenors whose cells currently use chat price. Selections for other curves are kept first, and the
 * new ones are appended after them. All other user fields are passed through unchanged.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.ChatPrice;

internal class UserChatTenorSelectionBuilder : IUserChatTenorSelectionBuilder
{
    public User GetUserChatTenorSelection(User user, int curveId, List<PriceCellViewModel> priceCells)
    {
        // Cells without a ManualOverride are dropped before UseChatPrice is read. If no cell
        // qualifies, the curve ends up with no selections at all.
        var newUserChatTenorSelection = priceCells.Where(cell => cell.ManualOverride is not null)
                                                  .Where(cell => cell.ManualOverride.UseChatPrice)
                                                  .Select(cell =>
                                                              new UserChatTenorSelection(user.Id,
                                                                                         curveId,
                                                                                         cell.PriceCellInfo().Tenor))
                                                  .ToList();

        var loggedInUserChatTenorSelection = user.ChatTenorSelections.Where(ct => ct.PriceCurveDefinitionId != curveId).ToList();
        loggedInUserChatTenorSelection.AddRange(newUserChatTenorSelection);

        return new User(user.Id,
                        user.UserName,
                        user.DisplayName,
                        user.IsAdmin,
                        user.IsEnabled,
                        user.SpreadMultiplier,
                        user.WarnAfterInactivityMinutes,
                        user.ErrorAfterInactivityMinutes,
                        user.CurveGroupPermissions,
                        user.CurveRegionPermissions,
                        user.FxCurvePermissions,
                        loggedInUserChatTenorSelection,
                        user.AuthorisationUserPermissions);
    }
}
