/*
 * Validate gets only a property name and a value and returns strings, so its rules come from
 * InitializeRules or from the implementation.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;

public interface IPropertyValidationService
{
    void InitializeRules(Dictionary<string, IList<IValidationRule>> rules);
    IList<string> Validate(string propertyName, object value);
}
