// Stand-in for the DevExpress SpinEdit: a TextEdit whose Up and Down arrow keys spin its number by Increment. Each
// spin raises Spin first; unless a handler handled it, the editor then steps its value.
using System.Globalization;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class SpinEdit : TextEdit
    {
        public event EventHandler<SpinEventArgs>? Spin;

        public decimal Increment { get; set; } = 1m;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key is not (Key.Up or Key.Down))
            {
                return;
            }

            e.Handled = true;
            var args = new SpinEventArgs(e.Key == Key.Up);
            Spin?.Invoke(this, args);
            if (!args.Handled)
            {
                decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value);
                EditValue = args.IsSpinUp ? value + Increment : value - Increment;
            }
        }
    }
}
