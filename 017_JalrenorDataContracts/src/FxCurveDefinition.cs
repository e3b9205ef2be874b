/*
 * Describes an FX curve quoting one currency against another, with every value set once through
 * init accessors. As an IIdentifiable it is keyed by Id, and Status holds its EntityStatus.
 */
namespace Jalrenor.DataContracts;

public class FxCurveDefinition : IIdentifiable
{
    public int Id { get; init; }
    public string Name { get; init; } = "";
    public string Description { get; init; } = "";
    public int BaseCurrencyId { get; init; }
    public int QuoteCurrencyId { get; init; }
    public int PeriodCount { get; init; }
    public bool IsMarketDataFeed { get; init; }
    public int? PendingCurveId { get; init; }
    public int? ActionedByUserId { get; init; }
    public EntityStatus Status { get; init; }
}
