/*
 * Validates a nullable object and returns the WPF ValidationResult from System.Windows.Controls.
 */
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

public interface IValidationRule
{
    ValidationResult Validate(object? value);
}
