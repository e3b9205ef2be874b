using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Security.Principal;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services;

/// <summary>
/// Publishes whether the current user holds the beta tester permission.
/// </summary>
public sealed class BetaUserService : IBetaUserService
{
    /// <summary>
    /// Starts as false so subscribers get a value at once, before any user is known.
    /// </summary>
    private readonly BehaviorSubject<bool> _isBetaUser;
    public IObservable<bool> IsBetaUser => _isBetaUser;

    private readonly IDisposable _disposable;

    /// <summary>
    /// Watches for the current base user object to be updated so can determine if they are a beta tester and if so, set a binding to true.
    /// </summary>
    /// <param name="currentBaseUserProvider">
    /// This is a dependency on an abstract and not on the <see cref="IPrincipal"/> and base <see cref="User"/>, so it can be easily stubbed in tests.
    /// </param>
    public BetaUserService(ICurrentBaseUserProvider currentBaseUserProvider)
    {
        _isBetaUser = new BehaviorSubject<bool>(false);
        // StartWith emits the current user first, so the flag is checked without waiting for an
        // update. A null user, the current one included, is dropped.
        _disposable = currentBaseUserProvider.GetCurrentBaseUser()
            .StartWith(currentBaseUserProvider.CurrentBaseUser)
            .Where(user => user is not null)
            .Select(GetIsBetaUser)
            .Subscribe(value => _isBetaUser.OnNext(value));
    }

    /// <summary>
    /// Beta tester only when a permission's category matches BetaTester by name and its Value is
    /// true.
    /// </summary>
    private static bool GetIsBetaUser(User user)
    {
        return user.AuthorisationUserPermissions
            .Any(p => p.CategoryName == PermissionCategory.BetaTester.ToString() && p.Value);
    }

    #region IDisposable
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~BetaUserService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
    #endregion IDisposable
}
