namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

/// <summary>
/// Wrapper class for a validation property.
/// If validation is needed the validationProperty must be built using ValidationProperty(string, object) constructor.
/// </summary>
public sealed class ValidationProperty
{
    public ValidationProperty(string propertyName)
    {
        PropertyName = propertyName;
        RequiresValidation = false;
    }

    /// <summary>
    /// Only this constructor sets Value; the single-argument one clears that property's errors
    /// instead of validating.
    /// </summary>
    public ValidationProperty(string propertyName, object value)
    {
        PropertyName = propertyName;
        Value = value;
        RequiresValidation = true;
    }

    public string PropertyName { get; }
    public object? Value { get; }
    public bool RequiresValidation { get; }
}
