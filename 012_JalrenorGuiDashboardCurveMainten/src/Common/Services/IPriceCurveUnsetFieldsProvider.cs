/*
 * Exposes unset fields as an IList of strings, in the same shape as ICurveUnsetFieldsProvider.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface IPriceCurveUnsetFieldsProvider
{
    IList<string> UnsetFields { get; }
}
