/*
 * Exposes a string-keyed dictionary of formula curve property comparers.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

public interface IFormulaCurveComparers
{
    Dictionary<string, IFormulaCurvePropertyComparer> Comparers { get; }
}
