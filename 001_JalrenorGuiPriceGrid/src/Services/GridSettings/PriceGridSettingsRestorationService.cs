/*
 * Applies saved per-column settings back onto the grid: highlighted tenors, column widths and band
 * order. Each method matches a saved PriceColumnSetting to a grid item by LinkedCurve and skips
 * settings that have no match. The class holds no state and makes no subscriptions, so the methods
 * can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal class PriceGridSettingsRestorationService : IPriceGridSettingsRestorationService
{
	public void RestoreHighlightedPrices(IList<ColumnInfo> columnInfos, DashboardPriceGridSettings priceGridSettings)
	{
		// Only settings whose Highlights array is non-null and non-empty are visited.
		foreach (PriceColumnSetting columnSetting in priceGridSettings.PriceColumnSettings.Where((PriceColumnSetting c) => c.Highlights != null && c.Highlights.Any()))
		{
			ColumnInfo columnInfo = columnInfos.FirstOrDefault((ColumnInfo ci) => ci.Details().LinkedCurve == columnSetting.LinkedCurve);
			if (columnInfo == null)
			{
				continue;
			}
			List<Markets.Common.ViewModels.PriceGrid.PriceCellViewModel> priceCells = columnInfo.Details().PriceCells();
			int[] highlights = columnSetting.Highlights;
			// Each entry is a tenor value matched against a cell's TenorValue. Tenors with no
			// matching cell, or whose cell has no LivePrice, are skipped. Highlights are only set
			// to true here, never cleared.
			for (int i = 0; i < highlights.Length; i++)
			{
				int tenorValue = highlights[i];
				Markets.Common.ViewModels.PriceGrid.PriceCellViewModel priceCellViewModel = priceCells.FirstOrDefault((Markets.Common.ViewModels.PriceGrid.PriceCellViewModel cell) => cell.PriceCellInfo().TenorValue == tenorValue);
				if (priceCellViewModel?.LivePrice != null)
				{
					priceCellViewModel.LivePrice.IsHighlighted = true;
				}
			}
		}
	}

	public void RestoreColumnWidths(IList<ColumnInfo> columnInfos, DashboardPriceGridSettings priceGridSettings, int defaultWidth)
	{
		// Example: a saved ColumnWidth of null with defaultWidth 100 gives 100.
		int gridWidth = priceGridSettings.ColumnWidth ?? defaultWidth;
		// ToDictionary throws if two saved settings share a LinkedCurve.
		Dictionary<Jalrenor.DataContracts.DerivedCurves.LinkedCurve, double?> savedWidths = priceGridSettings.PriceColumnSettings.ToDictionary((PriceColumnSetting s) => s.LinkedCurve, (PriceColumnSetting s) => s.ColumnWidth);
		foreach (ColumnInfo item in columnInfos)
		{
			// Example with gridWidth 100: a saved width of 120 gives 120, a saved null gives 100,
			// and a curve with no setting also gives 100.
			if (savedWidths.TryGetValue(item.LinkedCurve, out var value))
			{
				item.Width = value ?? gridWidth;
			}
			else
			{
				item.Width = gridWidth;
			}
		}
	}

	public void RestoreBandIndices(IList<IPriceBandHeaderInfo> bandInfos, DashboardPriceGridSettings priceGridSettings)
	{
		// Settings without a VisibleIndex, or with no band for their curve, leave bands unchanged;
		// both indices are set to the same saved value.
		foreach (PriceColumnSetting columnSetting in priceGridSettings.PriceColumnSettings.Where((PriceColumnSetting c) => c.VisibleIndex.HasValue))
		{
			IPriceBandHeaderInfo priceBandHeaderInfo = bandInfos.FirstOrDefault((IPriceBandHeaderInfo b) => b.LinkedCurve == columnSetting.LinkedCurve);
			if (priceBandHeaderInfo != null)
			{
				priceBandHeaderInfo.AdjustedVisibleIndex = columnSetting.VisibleIndex.Value;
				priceBandHeaderInfo.VisibleIndex = columnSetting.VisibleIndex.Value;
			}
		}
	}
}
