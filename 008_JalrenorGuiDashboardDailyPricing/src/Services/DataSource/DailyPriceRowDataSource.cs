/*
 * Data source of daily price row view models; all its behaviour comes from the generic dynamic
 * data source.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;

[ExcludeFromCodeCoverage]
internal class DailyPriceRowDataSource : DynamicDataSource<DailyPriceRowViewModel>, IDailyPriceRowDataSource;
