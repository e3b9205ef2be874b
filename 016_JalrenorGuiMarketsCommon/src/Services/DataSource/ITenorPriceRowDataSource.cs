using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.Markets.Common.Services.DataSource;

/// <summary>
/// The rows of one markets price grid.
/// </summary>
public interface ITenorPriceRowDataSource : IDynamicDataSource<TenorPriceRowViewModel>
{
}
