/*
 * Manual curve for one tenor type, holding its identity, owning price curve definition and
 * publisher, point overrides and optional EFP narratives. It also holds a timestamp, month-end
 * roll settings, external source fields and a calendar Id. Everything is set once through the
 * constructor.
 */
namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>
/// A manual curve: the publisher's price overrides (and, for daily curves, EFP narratives, with a
/// null entry where a point has none).
/// </summary>
public class ManualCurveDefinition<T> where T : ITenor
{
    public ManualCurveDefinition(int id,
                                 string name,
                                 string description,
                                 int priceCurveDefinitionId,
                                 int publisherId,
                                 List<CurvePoint<T>> overrides,
                                 List<EfpNarrative<T>?>? efpNarratives,
                                 DateTime timestamp,
                                 EomRollAction? eomRollAction,
                                 string? externalSourceFeed,
                                 string? externalSourceProductId,
                                 LinkedCurve? eomRollAnchorReferenceCurve,
                                 int? calendarId)
    {
        Id = id;
        Name = name;
        Description = description;
        PriceCurveDefinitionId = priceCurveDefinitionId;
        PublisherId = publisherId;
        // The lists are stored as given, not copied, so changes the caller makes to them later
        // show through here.
        Overrides = overrides;
        // Null as a whole when there are no narratives; individual entries may also be null.
        EfpNarratives = efpNarratives;
        Timestamp = timestamp;
        EomRollAction = eomRollAction;
        ExternalSourceFeed = externalSourceFeed;
        ExternalSourceProductId = externalSourceProductId;
        // Optional; null means no anchor reference curve for the month-end roll.
        EomRollAnchorReferenceCurve = eomRollAnchorReferenceCurve;
        CalendarId = calendarId;
    }

    public int Id { get; }
    public string Name { get; }
    public string Description { get; }
    public int PriceCurveDefinitionId { get; }
    public int PublisherId { get; }
    public List<CurvePoint<T>> Overrides { get; }
    public List<EfpNarrative<T>?>? EfpNarratives { get; }
    public DateTime Timestamp { get; }
    public EomRollAction? EomRollAction { get; }
    public string? ExternalSourceFeed { get; }
    public string? ExternalSourceProductId { get; }
    public LinkedCurve? EomRollAnchorReferenceCurve { get; }
    public int? CalendarId { get; }
}
