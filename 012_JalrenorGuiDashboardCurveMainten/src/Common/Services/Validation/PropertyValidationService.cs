/*
 * Stores per-property validation rules and runs them against a value, returning the error messages
 * of the rules that fail.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;

/// <inheritdoc />
public class PropertyValidationService : IPropertyValidationService
{
	/// <summary>
	/// Starts null; InitializeRules must be called before Validate.
	/// </summary>
	private Dictionary<string, IList<IValidationRule>> _validationRules = null!;

	/// <inheritdoc />
	public void InitializeRules(Dictionary<string, IList<IValidationRule>> rules)
	{
		// Copies the dictionary, so later adds or removals in the caller's dictionary have no
		// effect; the rule lists themselves are shared.
		_validationRules = new Dictionary<string, IList<IValidationRule>>(rules);
	}

	/// <inheritdoc />
	public IList<string> Validate(string propertyName, object? value)
	{
		var rules = this.GetPropertyValidationRules(propertyName);

		if (rules.Count == 0)
		{
			throw new InvalidOperationException("Property rule does not exist");
		}

		// Every rule runs, and only the string ErrorContent of invalid results is kept: two rules
		// with one failing with "Required" give ["Required"].
		return rules.Select(r => r.Validate(value))
			.Where(result => !result.IsValid)
			.Select(result => result.ErrorContent)
			.OfType<string>()
			.ToList();
	}

	private IList<IValidationRule> GetPropertyValidationRules(string propertyName)
	{
		if (_validationRules.TryGetValue(propertyName, out var propertyRules))
		{
			// A null list counts as empty, which makes Validate throw.
			return propertyRules ?? [];
		}

		return [];
	}
}
