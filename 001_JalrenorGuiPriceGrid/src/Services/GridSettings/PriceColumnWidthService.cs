/*
 * Sets up column width handling for one page. RefreshColumns first sets the grid width from saved
 * settings or the default, then wires the adjusted-width monitor's stream into the adjusted-width
 * service and starts the display service on the grid's ColumnWidth property. Both services hold
 * one subscription each, so calling RefreshColumns again replaces them. Dispose disposes the two
 * services it was given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Concurrency;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal sealed class PriceColumnWidthService : IPriceColumnWidthService
{
	private readonly IPriceColumnAdjustedWidthService _adjustedWidthService;

	private readonly IPriceColumnWidthDisplayService _widthDisplayService;

	private readonly IPriceColumnAdjustedWidthMonitor _columnsWidthMonitor;

	private bool _disposed;

	public PriceColumnWidthService(IPriceColumnAdjustedWidthService adjustedWidthService, IPriceColumnWidthDisplayService widthDisplayService, IPriceColumnAdjustedWidthMonitor columnsWidthMonitor)
	{
		_adjustedWidthService = adjustedWidthService;
		_widthDisplayService = widthDisplayService;
		_columnsWidthMonitor = columnsWidthMonitor;
	}

	[ExcludeFromCodeCoverage]
	~PriceColumnWidthService()
	{
		Dispose(disposing: false);
	}

	public void RefreshColumns(int pageNumber, GridDisplaySettingsViewModel gridDisplaySettings, IList<ColumnInfo> columnInfos, DashboardPriceGridSettings priceGridSettings, int defaultWidth, IScheduler scheduler)
	{
		// Example: a saved ColumnWidth of null with defaultWidth 100 sets 100; a saved 140 sets
		// 140. This runs before the display service subscribes.
		gridDisplaySettings.ColumnWidth = priceGridSettings.ColumnWidth ?? defaultWidth;
		// The monitor is given a one-second TimeSpan and the caller's scheduler.
		IObservable<IList<ColumnInfo>> adjustedColumnInfos = _columnsWidthMonitor.ObserveColumnsAdjustedWidth(columnInfos, TimeSpan.FromSeconds(1.0), scheduler);
		_adjustedWidthService.MonitorAdjustedColumnWidths(adjustedColumnInfos, pageNumber);
		_widthDisplayService.MonitorAdjustedColumnWidths(gridDisplaySettings, pageNumber, columnInfos);
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(disposing: true);
	}

	private void Dispose(bool disposing)
	{
		if (!_disposed)
		{
			if (disposing)
			{
				// Only the two services are disposed here; _columnsWidthMonitor is left as it is.
				_adjustedWidthService.Dispose();
				_widthDisplayService.Dispose();
			}
			_disposed = true;
		}
	}
}
