namespace Jalrenor.DataContracts;

/// <summary>The tenor a price curve is priced in.</summary>
public enum TenorType
{
    Daily,
    Monthly
}
