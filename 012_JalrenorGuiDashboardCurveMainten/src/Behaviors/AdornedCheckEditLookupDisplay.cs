/*
 * Shows a lookup value as adorner text on an AdornedCheckEdit, keyed by the source property name
 * of its IsChecked binding. A value that isn't a dictionary, another control type or a missing
 * binding leaves the control untouched.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Editors;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Behaviors;

[ExcludeFromCodeCoverage]
public static class AdornedCheckEditLookupDisplay
{
	/// <summary>
	/// The callback runs only when a different dictionary is assigned, so changing the same
	/// instance in place is not picked up.
	/// </summary>
	public static readonly DependencyProperty LookupItemsSourceProperty =
		DependencyProperty.RegisterAttached(
			"LookupItemsSource",
			typeof(Dictionary<string, object>),
			typeof(AdornedCheckEditLookupDisplay),
			new PropertyMetadata(null, OnLookupItemsSource));

	public static Dictionary<string, object>? GetLookupItemsSource(DependencyObject target)
	{
		return (Dictionary<string, object>?)target.GetValue(LookupItemsSourceProperty);
	}

	public static void SetLookupItemsSource(DependencyObject target, Dictionary<string, object>? value)
	{
		target.SetValue(LookupItemsSourceProperty, value);
	}

	private static void OnLookupItemsSource(DependencyObject obj, DependencyPropertyChangedEventArgs args)
	{
		if (args.NewValue is not Dictionary<string, object> dictionary) return;
		if (obj is not AdornedCheckEdit control) return;

		var binding = control.GetBindingExpression(CheckEdit.IsCheckedProperty);
		if (binding is null) return;

		// Example: IsChecked bound to Item.IsActive resolves to IsActive, so an entry IsActive → 3
		// shows the text 3; with no entry the adorner text is cleared and the adorner hidden.
		if (dictionary.TryGetValue(binding.ResolvedSourcePropertyName, out var lookupItem))
		{
			control.AdornerText = lookupItem.ToString();
			control.IsAdornerVisible = true;
		}
		else
		{
			control.AdornerText = null;
			control.IsAdornerVisible = false;
		}
	}
}
