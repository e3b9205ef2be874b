namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.Calculators;

using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IManualOverridesValidationCalculator" />.
/// </summary>
public interface IManualOverridesValidationCalculator
{
    /// <summary>
    /// The ValidateOverrides.
    /// </summary>
    /// <param name="source">The source<see cref="ManualOverrideViewModel"/>.</param>
    /// <param name="manualCells">The manualCells<see cref="List{ManualOverrideViewModel}"/>.</param>
    void ValidateOverrides(ManualOverrideViewModel source, List<ManualOverrideViewModel> manualCells);
}
