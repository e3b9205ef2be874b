/*
 * Recomputes four margin-command flags on the premiums band of each header whose current user is a
 * publisher. Each Update method first resets its flag to false on all of those bands. It then sets
 * the flag only when exactly one band has any selected tenor premium, judging that band's cells by
 * its own rule. Bands of non-publisher headers are never read or changed.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.Command;

internal class MarginCommandsEnabledService : IMarginCommandsEnabledService
{
    public void UpdateColumnCanSetMarginParent(
        IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        List<PremiumsBandInfo> tenorPremiumBandInfos = GetTenorPremiumsBandInfos(livePriceHeaders);
        // Resetting first means a band that qualified on an earlier call loses the flag once the
        // selection changes, even when the method returns early below.
        tenorPremiumBandInfos.ForEach(bi => bi.CanSetMarginParent = false);

        if (!TryGetSingleBandWithTenorPremiumSelected(tenorPremiumBandInfos, out PremiumsBandInfo premiumBandInfo))
        {
            return;
        }

        // One selected premium in the band gives true; two selected in the same band give false.
        premiumBandInfo.CanSetMarginParent = premiumBandInfo.Details()
            .PriceCells()
            .Count(pc => pc.TenorPremium.IsSelected) == 1;
    }

    public void UpdateColumnCanSetMarginChildren(
        IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        List<PremiumsBandInfo> tenorPremiumBandInfos = GetTenorPremiumsBandInfos(livePriceHeaders);
        tenorPremiumBandInfos.ForEach(bi => bi.CanSetMarginChildren = false);

        if (!TryGetSingleBandWithTenorPremiumSelected(tenorPremiumBandInfos, out PremiumsBandInfo premiumBandInfo))
        {
            return;
        }

        // The single band was found because it has a selected premium, so this always comes out
        // true here.
        premiumBandInfo.CanSetMarginChildren = premiumBandInfo.Details().PriceCells()
            .Exists(pc => pc.TenorPremium.IsSelected);
    }

    public void UpdateColumnCanSetMarginChildrenBelowParent(
        IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        List<PremiumsBandInfo> tenorPremiumBandInfos = GetTenorPremiumsBandInfos(livePriceHeaders);
        tenorPremiumBandInfos.ForEach(bi => bi.CanSetMarginChildrenBelowParent = false);

        if (!TryGetSingleBandWithTenorPremiumSelected(tenorPremiumBandInfos, out PremiumsBandInfo premiumBandInfo))
        {
            return;
        }

        // Checks for any parent cell in the band, not whether the selected cell is that parent.
        premiumBandInfo.CanSetMarginChildrenBelowParent = premiumBandInfo.Details()
            .PriceCells()
            .Exists(pc => pc.TenorPremium.IsParent);
    }

    public void UpdateColumnCanClearMarginDependencies(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        List<PremiumsBandInfo> tenorPremiumBandInfos = GetTenorPremiumsBandInfos(livePriceHeaders);
        tenorPremiumBandInfos.ForEach(info => info.CanClearMarginDependencies = false);

        if (!TryGetSingleBandWithTenorPremiumSelected(tenorPremiumBandInfos, out PremiumsBandInfo premiumBandInfo))
        {
            return;
        }

        // Any parent or child cell in the band enables clearing, whichever cell is selected.
        premiumBandInfo.CanClearMarginDependencies = premiumBandInfo.Details()
            .PriceCells()
            .Exists(pc => pc.TenorPremium.IsParent || pc.TenorPremium.IsChild);
    }

    private static List<PremiumsBandInfo> GetTenorPremiumsBandInfos(
        IEnumerable<LivePriceHeaderBandInfo> liverPriceHeaders)
    {
        // Filtering on CurrentUserIsPublisher is why non-publisher bands are neither reset nor
        // set.
        return liverPriceHeaders
            .Where(header => header.CurrentUserIsPublisher)
            .Select(header => header.PremiumsBandInfo)
            .ToList();
    }

    private static bool TryGetSingleBandWithTenorPremiumSelected(IEnumerable<PremiumsBandInfo> bandInfos,
        out PremiumsBandInfo bandInfo)
    {
        List<PremiumsBandInfo> premiumsColumnInfos = bandInfos
            .Where(c => c.Details().PriceCells()
            .Exists(priceCell => priceCell.TenorPremium.IsSelected))
            .ToList();

        // Zero bands (nothing selected) and two or more bands (selection spread over columns) both
        // fail; callers then return without reading the out value.
        if (premiumsColumnInfos.Count != 1)
        {
            bandInfo = null!;
            return false;
        }

        bandInfo = premiumsColumnInfos[0];
        return true;
    }
}
