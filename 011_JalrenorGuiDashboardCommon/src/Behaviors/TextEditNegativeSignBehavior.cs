/*
 * On a minus key, from the numpad or the main keyboard, a TextEditEx with a null EditValue is
 * first set to 0. The key is not marked handled, so the editor still processes the minus
 * afterwards.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using Jalrenor.Gui.Common.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Behaviors {
    [ExcludeFromCodeCoverage]
    public class TextEditNegativeSignBehavior : Behavior<TextEdit> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += TextEdit_PreviewKeyDown;
        }

        private static void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Subtract || e.Key == Key.OemMinus) {
                if (sender is TextEditEx {EditValue: null} textEdit) {
                    textEdit.EditValue = 0d;
                }
            }
        }
    }
}
