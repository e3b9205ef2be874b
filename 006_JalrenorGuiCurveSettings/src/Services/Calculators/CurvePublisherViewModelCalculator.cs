/*
 * Recomputes dependent flags on a curve publisher view model after the user edits a setting or
 * takes over a curve. Each changed flag compares the current value with the original value
 * supplied by the caller. Publishable and tradeable are kept consistent in both directions, so
 * tradeable is never left on while publishable is off. Taking over a curve first records the user
 * as publisher, then sets which settings stay editable, and price curves and fx curves follow
 * different rules.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Calculators;

internal class CurvePublisherViewModelCalculator : ICurvePublisherViewModelCalculator
{
    public void CalculateOnIsPublishableChanged(CurvePublisherViewModel viewModel, bool originalIsPublishable)
    {
        viewModel.IsPublishableChanged = viewModel.IsPublishable != originalIsPublishable;

        // Switching publishable off also clears tradeable.
        if (!viewModel.IsPublishable && viewModel.IsTradeable)
        {
            viewModel.IsTradeable = false;
        }
    }

    public void CalculateOnIsTradeableChanged(CurvePublisherViewModel viewModel, bool originalIsTradeable)
    {
        viewModel.IsTradeableChanged = viewModel.IsTradeable != originalIsTradeable;

        // Switching tradeable on forces publishable back on.
        if (viewModel.IsTradeable && !viewModel.IsPublishable)
        {
            viewModel.IsPublishable = true;
        }
    }

    public void CalculateOnIsVisibleChanged(CurvePublisherViewModel viewModel, bool originalIsVisible)
    {
        viewModel.IsVisibleChanged = viewModel.IsVisible != originalIsVisible;
    }

    public void CalculateOnAssumePriceCurve(CurvePublisherViewModel viewModel, User user)
    {
        CalculateCurve(viewModel, user);

        // Tradeable survives a takeover only when margins are inherited: IsTradeable true with
        // InheritMargins false gives false.
        viewModel.IsTradeable = viewModel.IsTradeable && viewModel.InheritMargins;
        viewModel.CanEditIsExternallySourced = true;

        // A child curve locks publishable and tradeable and hides visibility, then returns before
        // the parent rules below run.
        if (viewModel.IsChild)
        {
            viewModel.CanEditIsPublishable = false;
            viewModel.CanEditIsTradeable = false;
            viewModel.CanSeeIsVisible = false;
            viewModel.CanEditIsVisible = false;

            return;
        }

        viewModel.CanEditIsPublishable = true;
        // Tradeable edits require premiums for the user; visibility is shown and editable only for
        // curve admins.
        viewModel.CanEditIsTradeable = viewModel.PublicationDetails().UserHasPremiums;
        viewModel.CanSeeIsVisible = user.IsCurveAdmin();
        viewModel.CanEditIsVisible = user.IsCurveAdmin();
    }

    public void CalculateOnAssumeFxCurve(CurvePublisherViewModel viewModel, User user)
    {
        CalculateCurve(viewModel, user);
        // An fx takeover always allows tradeable editing and leaves every other edit flag as it
        // was.
        viewModel.CanEditIsTradeable = true;
    }

    private static void CalculateCurve(CurvePublisherViewModel viewModel, User user)
    {
        // The takeover step shared by both curve types: it makes the user owner and publisher,
        // flags the publisher change and turns off further assuming.
        viewModel.PublicationDetails().CurrentPublisherId = user.Id;
        viewModel.PublicationDetails().IsOwnedByCurrentUser = true;
        viewModel.PublisherName = user.DisplayName;
        viewModel.PublisherChanged = true;
        viewModel.CanAssume = false;
    }
}
