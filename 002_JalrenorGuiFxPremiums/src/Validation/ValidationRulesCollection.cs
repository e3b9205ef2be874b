/*
 * Plain list of WPF validation rules that can be declared in XAML.
 */
using System.Windows.Controls;

namespace Jalrenor.Gui.Fx.Premiums.Validation;

public class ValidationRulesCollection() : List<ValidationRule>;
