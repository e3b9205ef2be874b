/*
 * Flags gaps in manual mid prices: a cell without a price is an error only when it lies between
 * the first and last priced cells.
 */
using Jalrenor.Gui.Markets.Common.ViewModels;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.Calculators;

internal class ManualOverridesValidationCalculator : IManualOverridesValidationCalculator
{
	public void ValidateOverrides(ManualOverrideViewModel source, List<ManualOverrideViewModel> manualCells)
	{
		var firstIndexWithValue = manualCells.FindIndex(0, o => o.MidPrice.HasValue);

		// With no priced cell at all, only the source is flagged, and no cell's earlier error is
		// reset.
		if (firstIndexWithValue == -1)
		{
			source.Error = "Missing Price";
			source.IsValid = false;
			return;
		}

		var lastIndexWithValue = manualCells.FindLastIndex(o => o.MidPrice.HasValue);
		// For mid prices [null, 1, null, 2, null], first is 1 and last is 3, so the range holds
		// three cells and only index 2 gets Missing Price.
		var lengthOfPricesWithValue = lastIndexWithValue - firstIndexWithValue + 1;

		var tenorsWithValue = manualCells.GetRange(firstIndexWithValue, lengthOfPricesWithValue).ToList();

		manualCells.ForEach(pc => { pc.Error = null; });
		manualCells.ForEach(pc => { pc.IsValid = true; });
		var missingPriceCells = tenorsWithValue.FindAll(pc => !pc.MidPrice.HasValue);
		missingPriceCells.ForEach(pc => { pc.Error = "Missing Price"; });
		missingPriceCells.ForEach(pc => { pc.IsValid = false; });
	}
}
