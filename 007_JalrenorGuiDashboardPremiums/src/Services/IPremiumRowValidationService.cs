/*
 * Validates a single premium threshold row, whatever its kind.
 */
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPremiumRowValidationService
{
    void ValidateRow(IPremiumThresholdItem premiumItem);
}
