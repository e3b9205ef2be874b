/*
 * Entity item wrapping a chat market, using the market's Market value as its display name.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.ChatScraper;
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.EntityItems;

[ExcludeFromCodeCoverage(Justification = "This is a data modal only")]
public class ChatMarketItem : EntityItem<ChatMarket>
{
    public ChatMarketItem(ChatMarket model) : base(model)
    {
    }

    public override string Name => _model.Market;
}
