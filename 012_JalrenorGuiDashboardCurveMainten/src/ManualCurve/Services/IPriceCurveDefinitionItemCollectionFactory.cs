/*
 * Collection factory type pairing PriceCurveDefinitionStatusItem with PriceCurveDefinition, so the
 * manual curve definitions get their own injectable factory.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IPriceCurveDefinitionItemCollectionFactory
    : ICurveDefinitionItemCollectionFactory<PriceCurveDefinitionStatusItem, PriceCurveDefinition>
{
}
