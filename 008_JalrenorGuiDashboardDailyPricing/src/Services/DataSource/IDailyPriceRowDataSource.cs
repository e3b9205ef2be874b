/*
 * A dynamic data source of DailyPriceRowViewModel rows for daily pricing.
 */
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;

public interface IDailyPriceRowDataSource : IDynamicDataSource<DailyPriceRowViewModel>;
