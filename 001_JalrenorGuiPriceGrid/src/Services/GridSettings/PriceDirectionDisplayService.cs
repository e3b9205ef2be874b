/*
 * Keeps the price-direction display of live price cells in step with the grid's
 * DisplayPriceDirection flag and saves the flag per page. RefreshFromSettings seeds the flag from
 * saved settings, subscribes to later changes, then pushes the current value to the cells. Each
 * change updates the cells and then writes the flag through UpdateShowPriceDirection. A
 * SerialDisposable keeps one subscription at a time, so a repeat call replaces the earlier one and
 * Dispose ends it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal sealed class PriceDirectionDisplayService : IPriceDirectionDisplayService
{
	private readonly IDashboardSettingsService _dashboardSettingsService;

	private bool _disposed;

	private readonly SerialDisposable _disposable = new SerialDisposable();

	public PriceDirectionDisplayService(IDashboardSettingsService dashboardSettingsService)
	{
		_dashboardSettingsService = dashboardSettingsService;
	}

	[ExcludeFromCodeCoverage]
	~PriceDirectionDisplayService()
	{
		Dispose(disposing: false);
	}

	public void RefreshFromSettings(PriceGridViewModel priceGrid, ITenorPriceRowDataSource dataSource, DashboardPriceGridSettings priceGridSettings)
	{
		// The flag is assigned before the subscription is made.
		priceGrid.GridDisplaySettings.DisplayPriceDirection = priceGridSettings.ShowPriceDirection;
		_disposable.Disposable = priceGrid.GridDisplaySettings.ObservePropertyChanged((GridDisplaySettingsViewModel vm) => vm.DisplayPriceDirection).Select((GridDisplaySettingsViewModel ds) => ds.DisplayPriceDirection).Subscribe(delegate(bool value)
		{
			// Rows and page number are read when each change arrives, not when subscribing, so
			// rows added later and the model's current page are used.
			OnDisplayPriceDirection(dataSource.Items(), value, priceGrid.Model().PageNumber);
		});
		// Applies the current flag to the rows present now without writing to settings, because
		// UpdatePriceCells is called directly rather than OnDisplayPriceDirection.
		UpdatePriceCells(dataSource.Items(), priceGrid.GridDisplaySettings.DisplayPriceDirection);
	}

	private void OnDisplayPriceDirection(IEnumerable<TenorPriceRowViewModel> rows, bool showPriceDirection, int pageNumber)
	{
		UpdatePriceCells(rows, showPriceDirection);
		// The setting is saved only after the cells have been updated.
		_dashboardSettingsService.UpdateShowPriceDirection(showPriceDirection, pageNumber);
	}

	private static void UpdatePriceCells(IEnumerable<TenorPriceRowViewModel> rows, bool showPriceDirection)
	{
		// Only LivePrice cells are changed; ManualPrice cells keep their setting. ToList runs
		// the query before any cell is changed.
		rows.SelectMany((TenorPriceRowViewModel row) => row.PriceCells).Where((PriceCellViewModel cell) => cell.PriceCellInfo().CellType == ColumnType.LivePrice).Select((PriceCellViewModel cell) => cell.LivePrice).ToList().ForEach(delegate(LivePriceViewModel pc)
		{
			pc.ShowPriceDirection = showPriceDirection;
		});
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(disposing: true);
	}

	/// <summary>
	/// The _disposed guard makes repeated calls no-ops; the finalizer path passes false and leaves
	/// the subscription alone.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (!_disposed)
		{
			if (disposing)
			{
				_disposable.Dispose();
			}
			_disposed = true;
		}
	}
}
