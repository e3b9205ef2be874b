/*
 * Entity item wrapping a price curve definition, using the definition's own name as its display
 * name.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.EntityItems;

[ExcludeFromCodeCoverage(Justification = "This is a data modal only")]
public class PriceCurveDefinitionItem : EntityItem<PriceCurveDefinition>
{
    public PriceCurveDefinitionItem(PriceCurveDefinition model) : base(model)
    {
    }

    public override string Name => _model.Name;
}
