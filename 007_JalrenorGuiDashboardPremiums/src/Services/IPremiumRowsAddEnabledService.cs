/*
 * Works out from the current premium rows whether rows may be added, and reports that flag.
 */
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPremiumRowsAddEnabledService : IDisposable
{
    /// <summary>
    /// Passes the result to the supplied callback instead of returning it.
    /// </summary>
    void RefreshRows(IList<IPremiumThresholdItem> premiums, Action<bool> action);
}
