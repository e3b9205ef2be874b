// Stand-in for the backend server: prices a formula curve's months from the curves its formula names. A formula is
// numbers, curves as [Curve Name] or C<id>, + - * / (and a leading minus) and parentheses; a month is priced where
// every curve the formula names is.
using System.Globalization;
using System.Text.RegularExpressions;
using Jalrenor.DataContracts;

namespace JalrenorServer;

public class Formula
{
    private static readonly Regex Token = new(@"\s*(?<token>\d*\.?\d+|\[[^\]]+\]|C\d+|[-+*/()])");

    private readonly string _text;
    private readonly List<string> _tokens;
    private readonly Func<string, SortedDictionary<MonthlyTenor, double?>> _curve;
    private int _next;

    private Formula(string text, Func<string, SortedDictionary<MonthlyTenor, double?>> curve)
    {
        var matches = Token.Matches(text);
        _text = text;
        _tokens = matches.Sum(m => m.Length) == text.TrimEnd().Length ? matches.Select(m => m.Groups["token"].Value).ToList() : throw Invalid(text);
        _curve = curve;
    }

    /// <summary>The curves the formula names, as written: "[Curve Name]" or "C&lt;id&gt;".</summary>
    public static IEnumerable<string> References(string text) =>
        Token.Matches(text).Select(m => m.Groups["token"].Value).Where(t => t[0] is '[' or 'C');

    /// <summary>
    /// The formula's monthly mids; <paramref name="curve"/> gives the mids of a curve the formula names (by its
    /// reference as written). Throws <see cref="FormulaException"/> when the formula doesn't parse.
    /// </summary>
    public static SortedDictionary<MonthlyTenor, double?> Price(string text, Func<string, SortedDictionary<MonthlyTenor, double?>> curve)
    {
        var formula = new Formula(text, curve);
        var (months, price) = formula.Sum();
        if (formula._next < formula._tokens.Count)
        {
            throw Invalid(text);
        }

        return new SortedDictionary<MonthlyTenor, double?>((months ?? []).ToDictionary(m => m, price));
    }

    private (SortedSet<MonthlyTenor> Months, Func<MonthlyTenor, double?> Price) Sum()
    {
        var value = Product();
        while (Peek() is "+" or "-")
        {
            value = _tokens[_next++] == "+" ? Combine(value, Product(), (a, b) => a + b) : Combine(value, Product(), (a, b) => a - b);
        }

        return value;
    }

    private (SortedSet<MonthlyTenor> Months, Func<MonthlyTenor, double?> Price) Product()
    {
        var value = Factor();
        while (Peek() is "*" or "/")
        {
            value = _tokens[_next++] == "*" ? Combine(value, Factor(), (a, b) => a * b) : Combine(value, Factor(), (a, b) => a / b);
        }

        return value;
    }

    /// <summary>A number or a month-less constant has no months of its own (null): it prices every month of the rest.</summary>
    private (SortedSet<MonthlyTenor> Months, Func<MonthlyTenor, double?> Price) Factor()
    {
        var token = Peek() ?? throw Invalid(_text);
        _next++;
        switch (token[0])
        {
            case '-':
                return Combine((null, _ => 0), Factor(), (a, b) => a - b);
            case '(':
                var value = Sum();
                if (Peek() != ")")
                {
                    throw Invalid(_text);
                }

                _next++;
                return value;
            case '[' or 'C':
                var mids = _curve(token);
                return (new SortedSet<MonthlyTenor>(mids.Keys), m => mids.GetValueOrDefault(m));
            case '.' or (>= '0' and <= '9'):
                var number = double.Parse(token, CultureInfo.InvariantCulture);
                return (null, _ => number);
            default:
                throw Invalid(_text);
        }
    }

    private string Peek() => _next < _tokens.Count ? _tokens[_next] : null;

    private static (SortedSet<MonthlyTenor> Months, Func<MonthlyTenor, double?> Price) Combine(
        (SortedSet<MonthlyTenor> Months, Func<MonthlyTenor, double?> Price) left,
        (SortedSet<MonthlyTenor> Months, Func<MonthlyTenor, double?> Price) right,
        Func<double?, double?, double?> operation)
    {
        var months = left.Months == null ? right.Months : right.Months == null ? left.Months : new SortedSet<MonthlyTenor>(left.Months.Intersect(right.Months));
        return (months, m => operation(left.Price(m), right.Price(m)));
    }

    private static FormulaException Invalid(string text) => new("Invalid formula", text);
}
