using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.DataSource;

/// <summary>
/// The band headers of one price grid.
/// </summary>
public interface IBandHeaderInfoDataSource : IDynamicDataSource<IBandHeaderInfo>
{
}
