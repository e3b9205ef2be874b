/*
 * Calculates a tenor premium view model from both bid and ask margins or from either one alone;
 * each call also receives whether the row has a price and whether the tenor is optional.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;

public interface ITenorPremiumsMarginCalculator
{
    void CalculateTenorPremiumFromBidAskMargins(TenorPremiumViewModel tenorPremium, decimal? bidMargin, decimal? askMargin, 
        bool hasPrice, bool isOptional);

    void CalculateTenorPremiumFromBidMargin(TenorPremiumViewModel tenorPremium, decimal? bidMargin, bool hasPrice, bool isOptional);

    void CalculateTenorPremiumFromAskMargin(TenorPremiumViewModel tenorPremium, decimal? askMargin, bool hasPrice, bool isOptional);
}
