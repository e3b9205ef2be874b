/*
 * Fills or resets the editor view model's fees and premium rows from a price curve premium, and
 * creates new empty volume and validity rows.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IFeesAndPremiumsProvider
{
    /// <summary>
    /// Takes the margin precision along with the premium data used to fill the editor.
    /// </summary>
    void UpdateFeesAndPremiums(PremiumsEditorViewModel viewModel, PriceCurvePremium premium, int marginPrecision);

    VolumePremiumItemViewModel CreateNewVolumePremiumRow();

    ValidityPremiumItemViewModel CreateNewValidityPremiumRow();

    void ResetFeesAndPremiums(PremiumsEditorViewModel viewModel);
}
