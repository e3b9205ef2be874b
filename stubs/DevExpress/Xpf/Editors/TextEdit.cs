// Stand-in for the DevExpress TextEdit: a text box whose EditValue follows the text and the text follows
// EditValue. With MaskType Custom, typed text goes through the CustomMask handlers first.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Mask;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = BaseEdit.EditValueProperty.AddOwner(
            typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        private bool _syncing;

        public event EventHandler<CustomMaskEventArgs>? CustomMask;

        public MaskType MaskType { get; set; }

        public object? EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        private static void OnEditValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var textEdit = (TextEdit)obj;
            if (textEdit._syncing)
            {
                return;
            }

            textEdit._syncing = true;
            textEdit.Text = Convert.ToString(args.NewValue, CultureInfo.CurrentCulture) ?? string.Empty;
            textEdit._syncing = false;
        }

        /// <summary>
        /// With a custom mask, each typed insertion goes to the CustomMask handlers, which may cancel it or
        /// give the resulting text and cursor position.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (MaskType != MaskType.Custom)
            {
                base.OnPreviewTextInput(e);
                return;
            }

            var start = SelectionStart;
            var result = Text.Remove(start, SelectionLength).Insert(start, e.Text);
            var args = new CustomMaskEventArgs(CustomTextMaskInputAction.Insert, e.Text, result, start + e.Text.Length);
            CustomMask?.Invoke(this, args);
            e.Handled = true;
            if (!args.IsCanceled)
            {
                Text = args.ResultEditText;
                CaretIndex = args.ResultCursorPosition;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_syncing)
            {
                return;
            }

            _syncing = true;
            EditValue = Text.Length == 0 ? null : Text;
            _syncing = false;
        }
    }
}
