/*
 * Limits a TextEdit to at most three ASCII letters, shown in upper case. Setting ApplyCcyMask to
 * true switches the editor to a custom mask and sends each edit through the handler, which either
 * cancels the proposed result or rewrites it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Data.Mask;
using DevExpress.Xpf.Editors;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Behaviors
{
	[ExcludeFromCodeCoverage]
	public static class TextEditCcyMaskBehavior
	{
		public static readonly DependencyProperty ApplyCcyMaskProperty =
			DependencyProperty.RegisterAttached(
				"ApplyCcyMask",
				typeof(bool),
				typeof(TextEditCcyMaskBehavior),
				new PropertyMetadata(false, OnApplyCcyMask)
			);

		public static bool GetApplyCcyMask(DependencyObject target)
		{
			return (bool)target.GetValue(ApplyCcyMaskProperty);
		}

		public static void SetApplyCcyMask(DependencyObject target, bool value)
		{
			target.SetValue(ApplyCcyMaskProperty, value);
		}

		private static void OnApplyCcyMask(
			DependencyObject obj,
			DependencyPropertyChangedEventArgs args
		)
		{
			if (obj is not TextEdit textEdit)
			{
				return;
			}

			if (args.NewValue is not bool applyMask)
			{
				return;
			}

			// A false value returns here without touching the editor, so a mask that was already
			// applied stays in place.
			if (!applyMask)
			{
				return;
			}

			textEdit.MaskType = MaskType.Custom;
			textEdit.CustomMask += TextEditOnCustomMask;
		}

		private static void TextEditOnCustomMask(object? sender, CustomMaskEventArgs e)
		{
			const string re = @"^[a-zA-Z]+$";
			if (e.ActionType.Equals(CustomTextMaskInputAction.Delete) || e.IsCanceled)
			{
				return;
			}

			var myTI =
				CultureInfo.InvariantCulture.TextInfo; // Use the InvariantCulture to convert the input value
			// Only inserts are checked for letters, so typing 1 or a space cancels; other action
			// types reach the length check unfiltered.
			if (
				!Regex.IsMatch(e.InsertedText, re)
				&& e.ActionType.Equals(CustomTextMaskInputAction.Insert)
			)
			{
				e.Cancel();
				return;
			}


			// The limit applies to the whole resulting text: with abc present, a fourth letter is
			// refused.
			if (e.ResultEditText.Length > 3)
			{
				e.Cancel();
				return;
			}

			// Invariant upper-casing turns abc into ABC whatever the current culture's casing
			// rules are, and the cursor stays where the edit left it.
			e.SetResult(myTI.ToUpper(e.ResultEditText), e.ResultCursorPosition);
		}
	}
}
