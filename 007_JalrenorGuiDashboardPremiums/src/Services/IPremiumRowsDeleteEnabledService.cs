/*
 * Recomputes per-row delete availability from the current list of premium rows.
 */
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPremiumRowsDeleteEnabledService : IDisposable
{
    void RefreshRows(IList<IPremiumThresholdItem> premiums);
}
