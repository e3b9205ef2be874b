/*
 * Cell grouping service for EFP narrative view models; all its behaviour is inherited.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common.PriceGrid.Services.Commands;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;

[ExcludeFromCodeCoverage]
internal class EfpCellGroupingService : CellGroupingService<EfpNarrativeViewModel>, IEfpCellGroupingService
{
}
