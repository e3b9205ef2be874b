/*
 * Holds a change-on-close band view model whose single column info is created once, with the
 * ChangeOnClose column type.
 */
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal class ChangeOnCloseBandInfoController : IChangeOnCloseBandInfoController
{
    public ChangeOnCloseBandInfo ViewModel { get; } = new()
    {
        ChangeOnCloseColumnInfo = new ColumnInfo(ColumnType.ChangeOnClose)
    };
}
