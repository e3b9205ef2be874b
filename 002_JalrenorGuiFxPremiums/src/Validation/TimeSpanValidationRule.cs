/*
 * Checks time-of-day text before a binding accepts it.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Jalrenor.Gui.Fx.Premiums.Validation;

public class TimeSpanValidationRule : ValidationRule
{
   public override ValidationResult Validate(object value, CultureInfo cultureInfo)
   {
      // Non-string input fails in the same way as empty text.
      if (value is not string timeSpanValue || string.IsNullOrEmpty(timeSpanValue))
         return new ValidationResult(false, "Value shouldn't be empty");

      // The length must be exactly 8, so "9:30:00" is rejected even though it parses, while
      // "09:30:00" goes on to parsing.
      if (timeSpanValue.Length != 8)
         return new ValidationResult(false, "Value should be in the format [00]:[00]:[00]");

      if (TimeSpan.TryParse(timeSpanValue, out _) == false)
         return new ValidationResult(false, "Please enter a valid value should be in the format [00]:[00]:[00]");

      return ValidationResult.ValidResult;
   }
}
