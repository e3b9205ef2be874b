/*
 * Returns string-keyed lists of validation rules. Unlike the curve providers, it also receives the
 * product editor view model, and the product definition id defaults to null.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;

public interface IProductValidationRuleProvider
{
    Dictionary<string, IList<IValidationRule>> GetRules(ProductEditorViewModel productEditorViewModel, int? productDefinitionId = null);
}
