// Stand-in for the backend server: the body of every admin write response.
namespace JalrenorServer;

public class AdminApiResult
{
    public bool IsSuccess { get; set; }
    public string ReasonText { get; set; }
    public string WarningMessage { get; set; }

    public static AdminApiResult Success(string warningMessage = null) => new() { IsSuccess = true, WarningMessage = warningMessage };

    public static AdminApiResult Failure(string reasonText) => new() { ReasonText = reasonText };
}
