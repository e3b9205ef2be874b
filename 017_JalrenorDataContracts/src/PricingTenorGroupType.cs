/*
 * Four pricing tenor group kinds, numbered 0 to 3 in declaration order.
 */
namespace Jalrenor.DataContracts;

public enum PricingTenorGroupType
{
    MONTH,
    ExpiryDates,
    BidOffer,
    NonTransacting
}
