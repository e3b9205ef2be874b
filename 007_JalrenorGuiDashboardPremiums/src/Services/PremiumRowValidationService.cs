using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Sets IsValid and ErrorText on a premium row. A deleted row is always valid. A row with no
/// threshold is valid: it is left out when the premium is saved.
/// </summary>
internal sealed class PremiumRowValidationService : IPremiumRowValidationService
{
    public void ValidateRow(IPremiumThresholdItem premiumItem)
    {
        var errors = new List<string>();

        if (!premiumItem.IsDeleted)
        {
            if (premiumItem.Threshold < 0)
            {
                errors.Add("Threshold must not be negative");
            }

            if (premiumItem.IsDuplicate)
            {
                errors.Add($"Duplicate threshold {premiumItem.Threshold}");
            }

            if (!HasPrecision(premiumItem.BidMargin, premiumItem.MarginPrecision) ||
                !HasPrecision(premiumItem.AskMargin, premiumItem.MarginPrecision))
            {
                errors.Add($"Margins allow at most {premiumItem.MarginPrecision} decimal places");
            }
        }

        premiumItem.ErrorText = errors.Count > 0 ? string.Join(Environment.NewLine, errors) : null!;
        premiumItem.IsValid = errors.Count == 0;
    }

    private static bool HasPrecision(double margin, int precision) =>
        Math.Abs(margin - Math.Round(margin, precision)) < 1e-9;
}
