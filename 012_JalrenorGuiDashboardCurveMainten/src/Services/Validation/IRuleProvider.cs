/*
 * Exposes string-keyed lists of validation rules and is typed by a TRules parameter.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

public interface IRuleProvider<TRules>
{
    Dictionary<string, IList<IValidationRule>> ValidationRules { get; }
}
