/*
 * Flags an editor as changed when the name of the property it is bound to appears in an attached
 * collection of changed names. Assigning the collection picks the editor's value binding by
 * control type. It then sets HasChanged from that binding at once, and again on every later change
 * to the collection, so other code can read the flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Behaviors
{
	[ExcludeFromCodeCoverage]
	public static class EditChangedBehavior
	{
		public static readonly DependencyProperty HasChangedProperty =
			DependencyProperty.RegisterAttached(
				"HasChanged",
				typeof(bool),
				typeof(EditChangedBehavior),
				new PropertyMetadata(false)
			);

		public static readonly
			DependencyProperty ChangedItemsSourceProperty = DependencyProperty.RegisterAttached(
			"ChangedItemsSource",
			typeof(ObservableCollection<string>),
			typeof(EditChangedBehavior),
			new PropertyMetadata(null, OnChangedItemsSource)
		);

		public static bool GetHasChanged(DependencyObject target)
		{
			return (bool)target.GetValue(HasChangedProperty);
		}

		public static void SetHasChanged(DependencyObject target, bool value)
		{
			target.SetValue(HasChangedProperty, value);
		}

		public static ObservableCollection<string>? GetChangedItemsSource(DependencyObject target)
		{
			return (ObservableCollection<string>?)target.GetValue(ChangedItemsSourceProperty);
		}

		public static void SetChangedItemsSource(
			DependencyObject target,
			ObservableCollection<string>? value
		)
		{
			target.SetValue(ChangedItemsSourceProperty, value);
		}

		private static void OnChangedItemsSource(
			DependencyObject obj,
			DependencyPropertyChangedEventArgs args
		)
		{
			var value = args.NewValue;
			if (value is not ObservableCollection<string> items) return;

			if (obj is not Control control) return;

			// ComboBoxEdit must stay ahead of TextEdit, from which it derives, so that combo boxes
			// use their SelectedItem binding; any other control gets no binding and is skipped.
			var binding = control switch
			{
				ComboBoxEdit => control.GetBindingExpression(LookUpEditBase.SelectedItemProperty),
				TextEdit => control.GetBindingExpression(BaseEdit.EditValueProperty),
				CheckEdit => control.GetBindingExpression(CheckEdit.IsCheckedProperty),
				_ => null,
			};

			if (binding is null) return;

			UpdateHasChanged(control, binding, items);

			// The handler keeps the control, binding and collection it captured, so later adds,
			// removes or resets recompute the flag against that same binding.
			items.CollectionChanged += (_, _) => UpdateHasChanged(control, binding, items);
		}

		private static void UpdateHasChanged(
			DependencyObject control,
			BindingExpression binding,
			ICollection<string> items
		)
		{
			// Example: the changed names Spread and Tenor, with EditValue bound to Tenor, give
			// true; clearing the collection turns the flag false.
			var containsBindingPath = items.Contains(binding.ResolvedSourcePropertyName);

			control.SetValue(HasChangedProperty, containsBindingPath);
		}
	}
}
