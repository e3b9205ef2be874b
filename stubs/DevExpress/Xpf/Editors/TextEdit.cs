// Stand-in for the DevExpress TextEdit: a text box whose EditValue follows the text and the text follows
// EditValue.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        private bool _syncing;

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
