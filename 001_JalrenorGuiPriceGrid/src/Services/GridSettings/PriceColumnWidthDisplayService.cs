/*
 * Applies the grid-wide column width to every column and saves it for a page each time the display
 * settings' ColumnWidth changes. MonitorAdjustedColumnWidths subscribes to that property, and
 * OnColumnWidth does the apply-and-save. A SerialDisposable keeps a single subscription, replaced
 * on each call and ended by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal sealed class PriceColumnWidthDisplayService : IPriceColumnWidthDisplayService
{
	private readonly IDashboardSettingsService _dashboardSettingsService;

	private bool _disposed;

	private readonly SerialDisposable _disposable = new SerialDisposable();

	public PriceColumnWidthDisplayService(IDashboardSettingsService dashboardSettingsService)
	{
		_dashboardSettingsService = dashboardSettingsService;
	}

	[ExcludeFromCodeCoverage]
	~PriceColumnWidthDisplayService()
	{
		Dispose(disposing: false);
	}

	/// <summary>
	/// The list is captured by reference and enumerated at each change, so it holds whatever
	/// columns it contains at that moment.
	/// </summary>
	public void MonitorAdjustedColumnWidths(GridDisplaySettingsViewModel gridDisplaySettings, int pageNumber, IList<ColumnInfo> columnInfos)
	{
		_disposable.Disposable = gridDisplaySettings.ObservePropertyChanged((GridDisplaySettingsViewModel vm) => vm.ColumnWidth).Select((GridDisplaySettingsViewModel vm) => vm.ColumnWidth).Subscribe(delegate(int? width)
		{
			OnColumnWidth(columnInfos, width, pageNumber);
		});
	}

	private void OnColumnWidth(IEnumerable<ColumnInfo> columnInfos, int? width, int pageNumber)
	{
		// A null width leaves every column's width as it is but is still passed on to
		// UpdateColumnWidth.
		if (width.HasValue)
		{
			foreach (ColumnInfo columnInfo in columnInfos)
			{
				columnInfo.Width = width.Value;
			}
		}
		_dashboardSettingsService.UpdateColumnWidth(width, pageNumber);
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
				_disposable.Dispose();
			}
			_disposed = true;
		}
	}
}
