// Stand-in for the backend server: the body of every admin write response.
using Jalrenor.DataContracts;

namespace JalrenorServer;

public class AdminApiResult
{
    public bool IsSuccess { get; set; }
    public string ReasonText { get; set; }
    public string WarningMessage { get; set; }

    /// <summary>The curves the write would have left unpriceable (the write is then refused).</summary>
    public List<PricingFailure> PricingFailures { get; set; } = [];

    public static AdminApiResult Success(string warningMessage = null) => new() { IsSuccess = true, WarningMessage = warningMessage };

    public static AdminApiResult Failure(string reasonText, List<PricingFailure> pricingFailures = null) =>
        new() { ReasonText = reasonText, PricingFailures = pricingFailures ?? [] };
}
