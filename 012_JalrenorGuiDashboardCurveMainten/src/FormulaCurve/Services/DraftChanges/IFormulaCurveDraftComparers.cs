/*
 * Exposes string-keyed formula curve property comparers, reusing the comparer type from the
 * Changes namespace.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.DraftChanges;

public interface IFormulaCurveDraftComparers
{
    Dictionary<string, IFormulaCurvePropertyComparer> Comparers { get; }
}
