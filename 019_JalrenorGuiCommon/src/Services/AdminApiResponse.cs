using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// The backend's answer to an admin write.
/// </summary>
public class AdminApiResponse
{
    public bool IsSuccess { get; set; }

    public string ReasonText { get; set; } = null!;

    public string WarningMessage { get; set; } = null!;

    public List<PricingFailure> PricingFailures { get; set; } = new();
}
