/*
 * Immutable record of a filter item's linked curve, plus its selectable and selected flags.
 */
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    public record MarketsFilterItemArgs(LinkedCurve Id, bool CanSelect, bool IsSelected);
}
