/*
 * Immutable request to create or update an FX curve definition, carrying the currency pair as two
 * currency Ids plus a period count, all set once by the constructor.
 */
namespace Jalrenor.DataContracts.AdminActions;

public class ManageFxCurveDefinitionAction
{
    public ManageFxCurveDefinitionAction(OperationType operationType, int fxCurveId, int baseCurrencyId, int quoteCurrencyId, int periodCount)
    {
        OperationType = operationType;
        FxCurveId = fxCurveId;
        BaseCurrencyId = baseCurrencyId;
        QuoteCurrencyId = quoteCurrencyId;
        PeriodCount = periodCount;
    }

    public OperationType OperationType { get; }
    public int FxCurveId { get; }
    public int BaseCurrencyId { get; }
    public int QuoteCurrencyId { get; }
    public int PeriodCount { get; }
}
