namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.Calculators;

using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IManualOverridesChangedCalculator" />.
/// </summary>
public interface IManualOverridesChangedCalculator
{
    /// <summary>
    /// The UpdateMidPriceChanged.
    /// </summary>
    /// <param name="manualOverride">The manualOverride<see cref="ManualOverrideViewModel"/>.</param>
    void UpdateMidPriceChanged(ManualOverrideViewModel manualOverride);
}
