/*
 * Collection factory type pairing FxCurveDefinitionStatusItem with FxCurveDefinition, so FX curve
 * definitions get their own injectable factory.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;

public interface IFxCurveDefinitionItemCollectionFactory
    : ICurveDefinitionItemCollectionFactory<FxCurveDefinitionStatusItem, FxCurveDefinition>
{
}
