/*
 * Broadcasts whether navigation is enabled through a behavior subject that starts at true, so each
 * new subscriber immediately receives the latest value. Disposal completes the subject's lifetime
 * and clears the field.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.Common.Services.Navigation;

public sealed class NavigationMenuEnabledService : INavigationMenuEnabledService
{ 
	private bool _disposed;

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~NavigationMenuEnabledService()
	{
		Dispose(false);
	}

	private BehaviorSubject<bool>? _navigationEnabled  = new(true);
	
	public IObservable<bool> NavigationEnabled => _navigationEnabled!.AsObservable();

	/// <summary>
	/// The null-conditional call makes setting a value after disposal a silent no-op instead of an
	/// error.
	/// </summary>
	public void SetNavigationEnabled(bool value) => _navigationEnabled?.OnNext(value);
	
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
			_navigationEnabled?.Dispose();
			_navigationEnabled = null;
		}
		
		_disposed = true;
	}
}
