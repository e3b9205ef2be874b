/*
 * Separate ICurveUnsetFieldsProvider type for formula curves, injected apart from the others.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;

public interface IFormulaCurveUnsetFieldsProvider : ICurveUnsetFieldsProvider
{
}
