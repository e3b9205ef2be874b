/*
 * Exposes the unset fields as an IList of strings.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface ICurveUnsetFieldsProvider
{
    IList<string> UnsetFields { get; }
}
