/*
 * Keeps one combined edit-source object per curve id, so every edit source registered for a curve
 * feeds a single HasChanges observable. Registering and observing both create the entry on first
 * use through the injected factory, so a subscriber can ask before any source registers.
 * Unregistering an unknown id does nothing, and entries leave the dictionary only when the monitor
 * is disposed, which disposes each combined object and clears the lookup.
 */
using Jalrenor.Gui.Common.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

public sealed class CurveEditLookupMonitor : ICurveEditLookupMonitor
{
	private readonly Dictionary<int, ICurveEditSourcesCombined> _lookup = new();
	private bool _disposed;

	~CurveEditLookupMonitor()
	{
		Dispose(false);
	}

	/// <summary>
	/// Must be set before RegisterCurveEditSource or ObserveCurveEdit first meets a new curve id,
	/// since both call Create on it.
	/// </summary>
	[Inject]
	public IServiceFactory<ICurveEditSourcesCombined> Factory { get; set; } = null!;
		
	public void RegisterCurveEditSource(int curveId, ICurveEditSource editSource)
	{
		if (!_lookup.TryGetValue(curveId, out var combined))
		{
			combined = Factory.Create();
			_lookup.Add(curveId, combined);
		}
		
		combined.AddEditSource(editSource);
	}

	public void UnRegisterCurveEditSource(int curveId, ICurveEditSource editSource)
	{
		if (!_lookup.TryGetValue(curveId, out var combined))
		{
			return;
		}
		
		combined.RemoveEditSource(editSource);
	}

	public IObservable<bool> ObserveCurveEdit(int curveId)
	{
		if (!_lookup.TryGetValue(curveId, out var combined))
		{
			combined = Factory.Create();
			_lookup.Add(curveId, combined);
		}
		
		return combined.HasChanges;
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(true);
	}

	private void Dispose(bool disposing)
	{
		if (_disposed)
		{
			return;
		}
			
		if (disposing)
		{
			foreach (var combinedSource in _lookup.Values)
			{
				combinedSource.Dispose();
			}
			
			_lookup.Clear();
		}

		_disposed = true;
	}
}
