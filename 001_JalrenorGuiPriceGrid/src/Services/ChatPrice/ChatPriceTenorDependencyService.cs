/*
 * Propagates a chat-price choice from an annual or quarterly row down to the rows beneath it in
 * the ordered cell list. It finds the edited cell by tenor value. For a year it takes the
 * following quarterly and monthly cells; for a quarter it takes the following monthly cells. It
 * stops at the first row of any other type. Each child receives the parent's UseChatPrice and may
 * only choose its own when the parent does not use chat price.
 */
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.ChatPrice;

internal class ChatPriceTenorDependencyService : IChatPriceTenorDependencyService
{
    public void UpdateDependencies(List<PriceCellViewModel> priceCells, PriceCellViewModel priceCell)
    {
        if (priceCell.PriceCellInfo().TenorType == RowTenorType.Annual)
        {
            UpdateTenors(GetTenorsByYear(priceCells, priceCell), priceCell.ManualOverride.UseChatPrice);
        }

        if (priceCell.PriceCellInfo().TenorType == RowTenorType.Quarterly)
        {
            UpdateTenors(GetTenorsByQuarter(priceCells, priceCell), priceCell.ManualOverride.UseChatPrice);
        }
    }
    
    private static IEnumerable<PriceCellViewModel> GetTenorsByYear(IEnumerable<PriceCellViewModel> priceCells, PriceCellViewModel priceCell)
    {
        // SkipWhile matches on TenorValue, so the first cell with an equal tenor value becomes the
        // anchor. If no cell matches, the result is empty.
        return priceCells.SkipWhile(cell => cell.PriceCellInfo().TenorValue != priceCell.PriceCellInfo().TenorValue)
                         .Skip(1)
                         .TakeWhile(cell => cell.PriceCellInfo().TenorType == RowTenorType.Quarterly || cell.PriceCellInfo().TenorType == RowTenorType.Monthly);
    }

    private static IEnumerable<PriceCellViewModel> GetTenorsByQuarter(IEnumerable<PriceCellViewModel> priceCells, PriceCellViewModel priceCell)
    {
        return priceCells.SkipWhile(cell => cell.PriceCellInfo().TenorValue != priceCell.PriceCellInfo().TenorValue)
                         .Skip(1)
                         .TakeWhile(cell => cell.PriceCellInfo().TenorType == RowTenorType.Monthly);
    }

    private static void UpdateTenors(IEnumerable<PriceCellViewModel> priceCells, bool useChatPrice)
    {
        foreach (var priceCell in priceCells.Select(cell => cell.ManualOverride))
        {
            // The flag is raised only around the two assignments and lowered afterwards, marking
            // them as a tenor-driven update.
            priceCell.Model().InTenorEditUpdate = true;

            priceCell.CanUseChatPrice = !useChatPrice;
            priceCell.UseChatPrice = useChatPrice;

            priceCell.Model().InTenorEditUpdate = false;
        }
    }
}
