/*
 * Turns a stream of column lists into per-curve adjusted-width lookups and saves each non-empty
 * lookup to the dashboard settings for one page. MonitorAdjustedColumnWidths builds the pipeline,
 * and GetColumnAdjustedWidthLookup filters and maps each list that arrives. The SerialDisposable
 * holds the one live subscription, so a new call replaces the earlier one and Dispose ends it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal sealed class PriceColumnAdjustedWidthService : IPriceColumnAdjustedWidthService
{
	private readonly IDashboardSettingsService _settingsService;

	private bool _disposed;

	/// <summary>
	/// Holds only the latest subscription; assigning a new one disposes the previous one, and
	/// anything assigned after Dispose is disposed at once.
	/// </summary>
	private readonly SerialDisposable _disposable = new SerialDisposable();

	public PriceColumnAdjustedWidthService(IDashboardSettingsService settingsService)
	{
		_settingsService = settingsService;
	}

	[ExcludeFromCodeCoverage]
	~PriceColumnAdjustedWidthService()
	{
		Dispose(disposing: false);
	}

	public void MonitorAdjustedColumnWidths(IObservable<IList<ColumnInfo>> columnInfos, int pageNumber)
	{
		// Lists that give an empty lookup are dropped, so UpdateColumnWidthSettings is only called
		// with at least one entry.
		_disposable.Disposable = columnInfos.Select(GetColumnAdjustedWidthLookup).Where(delegate(Dictionary<LinkedCurve, double> lookup)
		{
			return lookup.Count > 0;
		}).Subscribe(delegate(Dictionary<LinkedCurve, double> d)
		{
			_settingsService.UpdateColumnWidthSettings(d, pageNumber);
		});
	}

	/// <summary>
	/// Example: a live column with adjusted width 0 and a manual column with 85.5 give a lookup
	/// with one entry, the manual column's curve mapped to 85.5.
	/// </summary>
	private static Dictionary<LinkedCurve, double> GetColumnAdjustedWidthLookup(IEnumerable<ColumnInfo> columnInfos)
	{
		// Only live and manual price columns with a non-zero adjusted width are kept.
		// ToDictionary throws if two of them share a LinkedCurve.
		return (from ci in columnInfos
			where ci.ColumnType.In(ColumnType.LivePrice, ColumnType.ManualPrice)
			where !ci.AdjustedWidth.Equals(0.0)
			select ci).ToDictionary((ColumnInfo ci) => ci.Details().LinkedCurve, (ColumnInfo ci) => ci.AdjustedWidth);
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(disposing: true);
	}

	/// <summary>
	/// The _disposed guard makes repeated calls no-ops; the finalizer path passes false and so
	/// leaves the subscription alone.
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
