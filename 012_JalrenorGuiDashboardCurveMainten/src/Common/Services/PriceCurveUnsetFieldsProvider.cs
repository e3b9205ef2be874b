/*
 * Supplies the names of the curve fields that start out unset in the editor.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

class PriceCurveUnsetFieldsProvider : IPriceCurveUnsetFieldsProvider
{
    /// <summary>
    /// The list is created once per instance and is mutable, so names that ObserveUnsetFields
    /// removes stay removed.
    /// </summary>
    public IList<string> UnsetFields { get; } = new List<string>
    {
        nameof(PriceCurveViewModel.Name),
        nameof(PriceCurveViewModel.Description),
        nameof(PriceCurveViewModel.CurveType),
        nameof(PriceCurveViewModel.ProductDefinition),
        nameof(PriceCurveViewModel.CurveRegion),
        nameof(PriceCurveViewModel.DsxUnitOfMeasure),
    };
}
