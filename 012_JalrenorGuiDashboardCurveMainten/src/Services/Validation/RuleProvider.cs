/*
 * Base for rule providers: an initially empty map from property name to its validation rules,
 * filled by derived types or callers.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

[ExcludeFromCodeCoverage(Justification = "Abstract class")]
public abstract class RuleProvider<T> : IRuleProvider<T> where T : BindableBase
{
    public Dictionary<string, IList<IValidationRule>> ValidationRules { get; } = new();
}
