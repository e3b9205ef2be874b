/*
 * Shows an editor's adorner only while the name of the property behind its SelectedItem binding is
 * in an attached collection of names. Assigning the collection sets the visibility at once and
 * updates it on each later add, remove or reset. Values that aren't string collections, objects
 * that aren't controls, and editors without a SelectedItem binding are ignored.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using Jalrenor.Gui.Dashboard.Common.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Behaviors
{
	[ExcludeFromCodeCoverage]
	public static class SelectedItemAdornerVisibility
	{
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.RegisterAttached(
				"ItemsSource",
				typeof(ObservableCollection<string>),
				typeof(SelectedItemAdornerVisibility),
				new PropertyMetadata(null, OnItemsSource)
			);

		public static ObservableCollection<string>? GetItemsSource(DependencyObject target)
		{
			return (ObservableCollection<string>?)target.GetValue(ItemsSourceProperty);
		}

		public static void SetItemsSource(
			DependencyObject target,
			ObservableCollection<string>? value
		)
		{
			target.SetValue(ItemsSourceProperty, value);
		}

		private static void OnItemsSource(
			DependencyObject obj,
			DependencyPropertyChangedEventArgs args
		)
		{
			var value = args.NewValue;

			if (value is not ObservableCollection<string> items)
			{
				return;
			}

			if (obj is not Control adornedControl)
			{
				return;
			}

			// Any Control passes the type check, but only one with a SelectedItem binding gets an
			// adorner update.
			var binding = adornedControl.GetBindingExpression(LookUpEditBase.SelectedItemProperty);

			if (binding is null)
			{
				return;
			}

			UpdateIsAdornerVisible(adornedControl, binding, items);

			items.CollectionChanged += (_, _) => UpdateIsAdornerVisible(adornedControl, binding, items);
		}

		private static void UpdateIsAdornerVisible(
			Control adornedControl,
			BindingExpression binding,
			ObservableCollection<string> items
		)
		{
			// Example: the names Currency and Index, with SelectedItem bound to Curve.Index,
			// resolve Index and make the adorner visible; removing Index hides it.
			var containsBindingPath = items.Contains(binding.ResolvedSourcePropertyName);

			adornedControl.SetValue(AdornedControl.IsAdornerVisibleProperty, containsBindingPath);
		}
	}
}
