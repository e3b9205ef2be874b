using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

/// <summary>
/// Keeps a premium's HasMarginErrors: a margin of a priced tenor is missing or negative.
/// </summary>
public interface ITenorMarginsValidationService : IDisposable
{
    void AttachPremium(TenorPremiumViewModel premium);
}
