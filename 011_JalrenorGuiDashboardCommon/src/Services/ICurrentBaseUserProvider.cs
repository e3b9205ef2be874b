using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services;

/// <summary>
/// The signed-in user's base user record: the current value and its later updates.
/// </summary>
public interface ICurrentBaseUserProvider
{
    User CurrentBaseUser { get; }

    IObservable<User> GetCurrentBaseUser();
}
