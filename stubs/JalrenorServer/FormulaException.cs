// Stand-in for the backend server: a formula curve that can't be priced (a curve its formula names doesn't exist, it
// names itself, or the formula doesn't parse).
namespace JalrenorServer;

public class FormulaException(string reason, string details) : Exception(reason)
{
    public string Details { get; } = details;
}
