using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;

namespace Jalrenor.Gui.Dashboard.Common.Behaviors {
    /// <summary>
    /// Workaround: stop ReadOnly ComboBox dropping down its items on clicking the arrow,
    /// https://www.devexpress.com/Support/Center/Question/Details/T601969
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ComboBoxEditIsReadOnlyBehavior : Behavior<ComboBoxEdit> {
        /// <summary>
        /// Cancelling PopupOpening whenever the editor is read-only keeps the list shut, while an
        /// editable combo still opens as usual.
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.PopupOpening += OnPopupOpening;
        }

        private static void OnPopupOpening(object sender, OpenPopupEventArgs e) {
            e.Cancel = ((ComboBoxEdit) sender).IsReadOnly;
        }
    }
}
