/*
 * Marks a manual override as changed when its edited mid price differs from the server value,
 * storing that price as the manual value, and clears both once the two are equal again.
 */
using Jalrenor.Gui.Markets.Common.ViewModels;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.Calculators;

internal class ManualOverridesChangedCalculator : IManualOverridesChangedCalculator
{
	public void UpdateMidPriceChanged(ManualOverrideViewModel manualOverride)
	{
		if (manualOverride.MidPrice.Equals(manualOverride.Model().MidPriceServer))
		{
			manualOverride.Model().MidPriceManual = null;
			manualOverride.HasManualChange = false;
			return;
		}

		manualOverride.Model().MidPriceManual = manualOverride.MidPrice;
		manualOverride.HasManualChange = true;
	}
}
