/*
 * Copies a stored price or FX curve setting into a CurvePublisherViewModel and derives edit rights
 * from ownership. Both public methods record the setting on PublicationDetails and run
 * UpdateCurve, which resolves the publisher and current user from the user list, sets the flags
 * and permissions, and clears the change markers. The price path then adds the externally sourced
 * fields and visibility, whose edit rights depend on the ownership UpdateCurve has just set.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services
{
    internal class CurvePublisherViewModelUpdateService : ICurvePublisherViewModelUpdateService
    {
        public void UpdateViewModelFromPriceCurve(
            CurvePublisherViewModel viewModel,
            int currentUserId,
            PriceCurveSetting curveSetting,
            IList<User> users)
        {
            viewModel.PublicationDetails().PriceCurveSetting = curveSetting;
            // Must run before the lines below, which read IsOwnedByCurrentUser as UpdateCurve
            // leaves it.
            UpdateCurve(viewModel,
                users,
                currentUserId,
                curveSetting.PublisherId,
                curveSetting.IsPublishable,
                curveSetting.IsTradeable,
                curveSetting.IsVisible);

            viewModel.IsVisible = curveSetting.IsVisible;

            var currentUser = users.FirstOrDefault(u => u.Id == currentUserId);

            viewModel.IsExternallySourced = curveSetting.IsExternallySourced;
            viewModel.CanEditIsExternallySourced = viewModel.PublicationDetails().IsOwnedByCurrentUser;

            viewModel.ExternallySourcedInactivityTimeoutMinutes = curveSetting.ExternallySourcedInactivityTimeoutMinutes;
            // The timeout is editable only when the curve is externally sourced and owned by the
            // current user.
            viewModel.CanEditExternallySourcedInactivityTimeout =
                curveSetting.IsExternallySourced && viewModel.PublicationDetails().IsOwnedByCurrentUser;

            viewModel.IsExternallySourcedChanged = false;
            viewModel.ShowInheritMargins = false;
            viewModel.ExternallySourcedInactivityTimeoutChanged = false;
            viewModel.IsVisibleChanged = false;
            // A current user id missing from the list gives false here, hiding the visibility
            // control.
            viewModel.CanSeeIsVisible = currentUser?.IsCurveAdmin() ?? false;
            viewModel.CanEditIsVisible = viewModel.PublicationDetails().IsOwnedByCurrentUser && viewModel.CanSeeIsVisible;
        }

        public void UpdateViewModelFromFxCurve(
            CurvePublisherViewModel viewModel,
            int currentUserId,
            FxCurveSetting curveSetting,
            IList<User> users)
        {
            viewModel.PublicationDetails().FxCurveSetting = curveSetting;
            // No visibility argument is passed, so FX curves always get IsVisible true.
            UpdateCurve(viewModel,
                users,
                currentUserId,
                curveSetting.PublisherId,
                curveSetting.IsPublishable,
                curveSetting.IsTradeable);
        }

        private static void UpdateCurve(
            CurvePublisherViewModel viewModel,
            IEnumerable<User> users,
            int currentUserId,
            int curveSettingPublisherId,
            bool isPublishable,
            bool isTradeable,
            bool isVisible = true)
        {
            var curvePublisher = users.FirstOrDefault(u => u.Id == curveSettingPublisherId);
            var currentUser = users.FirstOrDefault(u => u.Id == currentUserId);

            // When the publisher id matches no user, the owner fields and name keep their previous
            // values, so the edit rights below come from whatever ownership was set before.
            if (curvePublisher != null)
            {
                viewModel.PublicationDetails().CurrentPublisherId = curvePublisher.Id;
                viewModel.PublicationDetails().IsOwnedByCurrentUser = curvePublisher.Id == currentUserId;
                viewModel.PublisherName = curvePublisher.DisplayName;
            }

            viewModel.IsPublishable = isPublishable;
            viewModel.IsTradeable = isTradeable;
            viewModel.IsVisible = isVisible;

            viewModel.CanEditIsPublishable = viewModel.PublicationDetails().IsOwnedByCurrentUser;
            viewModel.CanEditIsTradeable = viewModel.PublicationDetails().IsOwnedByCurrentUser;
            viewModel.CanSeeIsVisible = currentUser?.IsCurveAdmin() ?? false;
            viewModel.CanEditIsVisible = viewModel.PublicationDetails().IsOwnedByCurrentUser && viewModel.CanSeeIsVisible;

            // Cleared so the loaded values are not taken as pending changes by the settings update
            // service, which sends only view models with PublisherChanged or HasChanged set.
            viewModel.PublisherChanged = false;
            viewModel.IsPublishableChanged = false;
            viewModel.IsTradeableChanged = false;
            viewModel.IsVisibleChanged = false;

            viewModel.HasChanged = false;
        }
    }
}
