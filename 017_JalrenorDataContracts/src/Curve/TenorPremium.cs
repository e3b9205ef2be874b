namespace Jalrenor.DataContracts.Curve;

/// <summary>Bid and ask margins a publisher applies at one tenor.</summary>
public record TenorPremium(ITenor Tenor, double BidMargin, double AskMargin);
