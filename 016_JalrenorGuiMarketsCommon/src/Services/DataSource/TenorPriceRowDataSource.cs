/*
 * Supplies tenor price row view models through the shared dynamic data source base class, with no
 * members of its own.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.Markets.Common.Services.DataSource;

[ExcludeFromCodeCoverage]
public class TenorPriceRowDataSource : DynamicDataSource<TenorPriceRowViewModel>, ITenorPriceRowDataSource
{
} 
