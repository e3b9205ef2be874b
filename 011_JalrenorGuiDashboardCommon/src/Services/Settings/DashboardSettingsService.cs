/*
 * Holds the dashboard settings collection in memory, loads it from and saves it to a file service,
 * and publishes cloned copies to observers. Almost every change is scheduled on the task-pool
 * scheduler and runs under one lock: it finds the page, mutates the in-memory collection, saves
 * the whole collection and, for load, add, remove and rename, republishes. Failures inside
 * scheduled work are logged, not thrown to the caller. LoadSettings or
 * InitializeWithDefaultSettings must have set the collection before other members run, because
 * they dereference it with the null-forgiving operator.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.ServiceContracts;
using Windows.ApplicationModel;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings;

public class DashboardSettingsService : IDashboardSettingsService
{
	private readonly IDashboardSettingsFileService _fileProvider;
	private readonly IDashboardPriceGridSettingsFactory _priceGridSettingsFactory;
	private readonly IDashboardScratchPadSettingsFactory _scratchPadSettingsFactory;
	private readonly ISchedulerProvider _schedulerProvider;
	private readonly ILogger _log;
	private DashboardSettingsCollection? _dashboardSettingsCollection;
	/// <summary>
	/// Behavior subjects replay their latest value, so a late subscriber sees null and false until
	/// LoadSettings has run, then the current snapshot and true.
	/// </summary>
	private readonly BehaviorSubject<DashboardSettingsCollection?> _dashboardSettings = new(null);
	private readonly BehaviorSubject<bool> _dashboardSettingsLoaded = new(false);
	private readonly BehaviorSubject<DashboardSettings?> _dashboardAdded = new(null);
	/// <summary>
	/// Guards _dashboardSettingsCollection; scheduled updates run off the caller's thread, so every
	/// read and write of the collection takes this lock.
	/// </summary>
	private readonly object _synch = new();

	public DashboardSettingsService(
		IDashboardSettingsFileService fileProvider, 
		IDashboardPriceGridSettingsFactory priceGridSettingsFactory,
		IDashboardScratchPadSettingsFactory scratchPadSettingsFactory,
		ISchedulerProvider schedulerProvider, 
		ILoggerFactory loggerFactory)
	{
		_log = loggerFactory.Create(GetType().Name);
		_fileProvider = fileProvider;
		_priceGridSettingsFactory = priceGridSettingsFactory;
		_scratchPadSettingsFactory = scratchPadSettingsFactory;
		_schedulerProvider = schedulerProvider;
	}

	public IObservable<DashboardSettingsCollection?> DashboardSettings => _dashboardSettings.AsObservable();
	public IObservable<bool> DashboardSettingsLoaded => _dashboardSettingsLoaded.AsObservable();
	public IObservable<DashboardSettings?> DashboardAdded => _dashboardAdded.AsObservable();

	/// <summary>
	/// Returns at once; the file is read on the task pool. The collection is published before the
	/// loaded flag turns true, so a subscriber reacting to true already finds settings in
	/// DashboardSettings.
	/// </summary>
	public void LoadSettings()
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				_dashboardSettingsCollection = _fileProvider.LoadDashboardSettings();
				PublishDashboardSettings();
				_dashboardSettingsLoaded.OnNext(true);
			}
		});
	}

	/// <summary>
	/// Runs synchronously on the caller's thread and replaces any loaded collection with a single
	/// page; it saves but neither publishes nor sets the loaded flag.
	/// </summary>
	public void InitializeWithDefaultSettings(int pageNumber)
	{
		lock (_synch)
		{
			// The nested PriceGridSettings initializer has no new, so it sets properties on the
			// price grid settings object that DashboardSettings already holds.
			var dashBoardSettings = new DashboardSettings
			{
				PageNumber = pageNumber,
				Name = Headers.PriceDashboard,
				PriceGridSettings =
				{
					ShowPriceDirection = false,
					HeaderAlignment = HorizontalAlignment.Center
				}
			};

			_dashboardSettingsCollection = new DashboardSettingsCollection()
			{
				DashboardSettings = [dashBoardSettings],
				InfoSettings = new DashboardInfoSettings()
			};

			_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
		}
	}

	/// <summary>
	/// Find yields null when no page has this number, and the result is then null; otherwise the
	/// caller gets a clone it can change freely.
	/// </summary>
	public DashboardSettings? GetDashboardSettingsForPage(int pageNumber)
	{
		lock (_synch)
		{
			var pageSettings = _dashboardSettingsCollection!.DashboardSettings.Find(d => d.PageNumber == pageNumber);
			return (DashboardSettings?)pageSettings?.Clone();
		}
	}

	/// <summary>
	/// Returns an array with one clone per stored page, so edits to it never reach the stored
	/// collection.
	/// </summary>
	public IList<DashboardSettings> DashboardSettingsSnapshot()
	{
		lock (_synch)
		{
			return _dashboardSettingsCollection!.DashboardSettings.Select(x => x.Clone()).Cast<DashboardSettings>().ToArray();
		}
	}

	/// <summary>
	/// Unlike the page reads, returns the stored Version object itself, which may be null.
	/// </summary>
	public DashboardVersion? GetVersion()
	{
		lock (_synch)
		{
			return _dashboardSettingsCollection!.Version;
		}
	}

	/// <summary>
	/// Page numbers are not checked for duplicates here; later lookups use Find or First, so with
	/// two entries on one page the earlier one is read and updated.
	/// </summary>
	public void AddDashboard(int pageNumber, string dashboardName)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					var newDashBoardSettings = new DashboardSettings
					{
						PageNumber = pageNumber,
						Name = dashboardName
					};

					// The page is added before saving, so if the save throws the in-memory
					// collection keeps the new page but nothing is published.
					_dashboardSettingsCollection!.DashboardSettings.Add(newDashBoardSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
					PublishDashboardSettings();
					// DashboardSettings observers get a clone of the whole collection,
					// DashboardAdded observers a separate clone of just the new page.
					PublishDashboardAdded((DashboardSettings)newDashBoardSettings.Clone());
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Add new Dashboard for page {pageNumber} : {ex.Message}");
				}
			}
		});
	}

	public void RemoveDashboard(int pageNumber)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					// First throws when no page matches; the catch below turns an unknown page
					// number into a logged error with nothing saved.
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					_dashboardSettingsCollection.DashboardSettings.Remove(pageSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
					PublishDashboardSettings();
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Remove Dashboard for page {pageNumber} : {ex.Message}");
				}
			}
		});
	}

	public void UpdateDashboardName(string name, int pageNumber)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					// The factory mutates the stored page settings in place, which is why the
					// collection is saved and republished right after.
					_priceGridSettingsFactory.ApplyNameToDashboardSettings(name, pageSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
					PublishDashboardSettings();
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update Dashboard Name for page {pageNumber} : {ex.Message}");
				}
			}
		});
	}

	public void UpdateLayout(bool showPriceGrid, bool showScratchPad, int pageNumber)
	{
		// This overload hands the whole DashboardSettings to the factory, because the layout
		// choice spans both the price grid and the scratch pad.
		UpdateSettings(pageNumber, (settings) => { _priceGridSettingsFactory.ApplyLayoutToDashboardSettings(showPriceGrid, showScratchPad, settings); });
	}

	/// <summary>
	/// Like the filter, column, highlight and version updates, this saves without publishing, so
	/// DashboardSettings observers keep their earlier snapshot until a load, add, remove or rename.
	/// </summary>
	public void UpdateScratchPadBindings(IEnumerable<WorksheetSettings> worksheetSettings, int pageNumber)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			try
			{
				lock (_synch)
				{
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					// Only the page's ScratchPadSettings object is passed, so the factory can
					// change nothing else on the page.
					_scratchPadSettingsFactory.ApplyScratchPadSettings(worksheetSettings, pageSettings.ScratchPadSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
			}
			catch (Exception ex)
			{
				_log.Error($"Failed to Filter Update Settings for page {pageNumber} : {ex.Message}");
			}
		});
	}

	public void RemoveWorksheetBindings(int worksheetId, int pageNumber)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			try
			{
				lock (_synch)
				{
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					// Removes the bindings for one worksheet id from this page only; other pages
					// keep theirs.
					_scratchPadSettingsFactory.RemoveWorksheetSettings(worksheetId, pageSettings.ScratchPadSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
			}
			catch (Exception ex)
			{
				_log.Error($"Failed to Filter Update Settings for page {pageNumber} : {ex.Message}");
			}
		});
	}

	public void UpdateFilterSettings(IList<FilterSettingsItem> filter, int pageNumber, bool maintainColumnOrder)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			try
			{
				lock (_synch)
				{
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					// With maintainColumnOrder true the column-order-keeping variant builds the
					// settings, otherwise the plain filter variant; either way the returned object
					// replaces the page's PriceGridSettings rather than being merged into it.
					var priceGridSettings = maintainColumnOrder
												? _priceGridSettingsFactory.GetFilterPriceGridSettingsWithColumnOrder(filter, pageSettings.PriceGridSettings)
												: _priceGridSettingsFactory.GetPriceGridSettingsWithFilter(filter, pageSettings.PriceGridSettings);
					pageSettings.PriceGridSettings = priceGridSettings;
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
			}
			catch (Exception ex)
			{
				_log.Error($"Failed to Filter Update Settings for page {pageNumber} : {ex.Message}");
			}
		});
	}

	public void UpdateColumnWidthSettings(Dictionary<LinkedCurve, double> columnWidths, int pageNumber)
	{
		// Each price-grid wrapper passes a factory method group as Action<T,
		// DashboardPriceGridSettings>, which the generic UpdateSettings applies to the page's
		// price grid settings.
		UpdateSettings(columnWidths, pageNumber, _priceGridSettingsFactory.ApplyColumnWidthsToPriceGridSettings);
	}

	public void UpdateBandVisibleIndexSettings(Dictionary<LinkedCurve, int> bandIndices, int pageNumber)
	{
		UpdateSettings(bandIndices, pageNumber, _priceGridSettingsFactory.ApplyColumnIndicesToPriceGridSettings);
	}

	public void UpdateAverages(Dictionary<LinkedCurve, int[]> averages, int pageNumber)
	{
		UpdateSettings(averages, pageNumber, _priceGridSettingsFactory.ApplyAveragesToPriceGridSettings);
	}

	public  void UpdateColumnAverages(int pageNumber, LinkedCurve linkedCurve, int[] averages)
	{
		// The column variants change a single LinkedCurve's values, whereas UpdateAverages and
		// UpdateSpreads pass a whole dictionary keyed by curve.
		UpdateColumnSettings(linkedCurve, averages, pageNumber, _priceGridSettingsFactory.ApplyColumnAveragesToPriceGridSettings);
	}

	public void UpdateSpreads(Dictionary<LinkedCurve, int[]> spreads, int pageNumber)
	{
		UpdateSettings(spreads, pageNumber, _priceGridSettingsFactory.ApplySpreadsToPriceGridSettings);
	}

	public  void UpdateColumnSpreads(int pageNumber, LinkedCurve linkedCurve, int[] spreads)
	{
		UpdateColumnSettings(linkedCurve, spreads, pageNumber, _priceGridSettingsFactory.ApplyColumnSpreadsToPriceGridSettings);
	}

	/// <summary>
	/// Info settings are shared by all pages, so there is no page lookup here.
	/// </summary>
	public void UpdateScratchPadNavigationConfirmed(bool confirmed)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					_dashboardSettingsCollection!.InfoSettings.ScratchPadNavigationConfirmed = confirmed;
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update ScratchPadNavigationConfirmed {confirmed} : {ex.Message}");
				}
			}
		});
	}

	public void UpdateScratchPadHelpConfirmed(bool confirmed)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					_dashboardSettingsCollection!.InfoSettings.ScratchPadHelpConfirmed = confirmed;
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update ScratchPadHelpConfirmed {confirmed} : {ex.Message}");
				}
			}
		});
	}

	public void UpdateHighlights(Dictionary<LinkedCurve, int[]> highlights, int pageNumber)
	{
		UpdateSettings(highlights, pageNumber, _priceGridSettingsFactory.ApplyHighlightsToPriceGridSettings);
	}

	public void UpdateShowPriceDirection(bool showPriceDirection, int pageNumber)
	{
		UpdateSettings(showPriceDirection, pageNumber, _priceGridSettingsFactory.ApplyShowPriceDirectionToPriceGridSettings);
	}

	public void UpdateHeaderAlignment(HorizontalAlignment alignment, int pageNumber)
	{
		UpdateSettings(alignment, pageNumber, _priceGridSettingsFactory.ApplyHeaderAlignmentToPriceGridSettings);
	}

	public void UpdateColumnWidth(int? width, int pageNumber)
	{
		UpdateSettings(width, pageNumber, _priceGridSettingsFactory.ApplyColumnWidthToPriceGridSettings);
	}

	/// <summary>
	/// The package version is stored wrapped in a DashboardVersion, which GetVersion later returns.
	/// </summary>
	public void UpdateVersion(PackageVersion version)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					_dashboardSettingsCollection!.Version = new DashboardVersion(version);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update Version {version} : {ex.Message}");
				}
			}
		});
	}
	
	/// <summary>
	/// Shared shape of the per-page updates: schedule, lock, find the page with First, apply, save,
	/// and log instead of throwing when the page is missing or a step fails.
	/// </summary>
	private void UpdateSettings(
		int pageNumber,
		Action<DashboardSettings> applySettings)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					applySettings(pageSettings!);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update Settings for page {pageNumber} : {ex.Message}");
				}
			}
		});
	}

	private void UpdateSettings<T>(
		T settings,
		int pageNumber,
		Action<T, DashboardPriceGridSettings> applySettings)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					// The lookup happens inside the scheduled work, so a page removed between the
					// call and the run is reported as a logged error.
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					applySettings(settings, pageSettings!.PriceGridSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update Settings for page {pageNumber} : {ex.Message}");
				}
			}
		});
	}

	private void UpdateColumnSettings<T>(
		LinkedCurve linkedCurve,
		T settings,
		int pageNumber,
		Action<LinkedCurve, T, DashboardPriceGridSettings> applySettings)
	{
		_schedulerProvider.TaskPool.Schedule(() =>
		{
			lock (_synch)
			{
				try
				{
					var pageSettings = _dashboardSettingsCollection!.DashboardSettings.First(d => d.PageNumber == pageNumber);
					applySettings(linkedCurve, settings, pageSettings!.PriceGridSettings);
					_fileProvider.SaveDashboardSettings(_dashboardSettingsCollection);
				}
				catch (Exception ex)
				{
					_log.Error($"Failed to Update Settings for page {pageNumber} : {ex.Message}");
				}
			}
		});
	}

	/// <summary>
	/// Caller must already hold the lock; cloning means later in-place edits to the stored
	/// collection never show up in a snapshot already sent.
	/// </summary>
	private  void PublishDashboardSettings()
	{
		var settings = (DashboardSettingsCollection)_dashboardSettingsCollection!.Clone();

		_dashboardSettings.OnNext(settings);
	}

	/// <summary>
	/// Receives a page that AddDashboard has already cloned.
	/// </summary>
	private void PublishDashboardAdded(DashboardSettings dashboardSettings) => _dashboardAdded.OnNext(dashboardSettings);
}
