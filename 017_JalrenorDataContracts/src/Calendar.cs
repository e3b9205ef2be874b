/*
 * Identifiable calendar with a code, a description and a list of holiday dates, all starting
 * empty.
 */
namespace Jalrenor.DataContracts;

/// <summary>A holiday calendar.</summary>
public class Calendar : IIdentifiable
{
    public int Id { get; init; }
    public string Code { get; init; } = "";
    public string Description { get; init; } = "";
    public List<DateTime> Holidays { get; init; } = [];
}
