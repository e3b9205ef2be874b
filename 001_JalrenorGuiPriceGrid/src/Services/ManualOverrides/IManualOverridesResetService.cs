/*
 * Resets the overrides on a list of price cell view models.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.ManualOverrides;

public interface IManualOverridesResetService
{
    void ResetOverrides(List<PriceCellViewModel> priceCells);
}
