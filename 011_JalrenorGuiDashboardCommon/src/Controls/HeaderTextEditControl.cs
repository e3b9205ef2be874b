/*
 * A templated control that shows a header above a text editor. Once the template is applied,
 * clicking the template's button focuses the editor, and pressing Enter in the editor moves focus
 * to the next element.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    [ExcludeFromCodeCoverage]
    public class HeaderTextEditControl : Control
    {
        public static readonly DependencyProperty IsReadonlyProperty = DependencyProperty.Register (
            nameof(IsReadonly), typeof(bool), typeof(HeaderTextEditControl), new UIPropertyMetadata(false));

        public static readonly DependencyProperty HeaderProperty = 
            DependencyProperty.Register (nameof(Header), typeof(string), typeof(HeaderTextEditControl),
                                         new UIPropertyMetadata(null));

        /// <summary>
        /// Overrides the default style key so that a theme style keyed to this type supplies the
        /// template that holds the named parts.
        /// </summary>
        static HeaderTextEditControl () =>
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderTextEditControl), new FrameworkPropertyMetadata(typeof(HeaderTextEditControl)));

        public bool IsReadonly
        {
            get => (bool)GetValue(IsReadonlyProperty);
            set => SetValue(IsReadonlyProperty, value);
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // Handlers are attached only when both named parts exist and have the expected types;
            // otherwise the control works with no Enter or click handling.
            if (Template.FindName(@"PART_TextEdit", this) is TextEdit textEdit &&
                Template.FindName(@"PART_Button", this) is Button button)
            {
                textEdit.PreviewKeyDown += TextEditOnPreviewKeyDown;
                button.Click += (_, _) => textEdit.Focus();
            }

            base.OnApplyTemplate();
        }

        private void TextEditOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is handled, and the event is not marked handled, so the editor still
            // receives the key.
            if (e.Key != Key.Enter) return;

            // Wrapped lets focus go from the last element back to the first. If the focused
            // element is not a UIElement, focus moves from the editor that raised the event.
            var request = new TraversalRequest(FocusNavigationDirection.Next) { Wrapped = true };
            (Keyboard.FocusedElement as UIElement ?? (UIElement)sender).MoveFocus(request);
        }
    }
}
