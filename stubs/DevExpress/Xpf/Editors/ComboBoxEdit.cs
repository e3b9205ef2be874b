// Stand-in for the DevExpress ComboBoxEdit: a combo box that raises PopupOpening before its list shows and
// closes the list again when a handler cancels.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : ComboBox
    {
        public event EventHandler<OpenPopupEventArgs>? PopupOpening;

        public bool IsPopupOpen => IsDropDownOpen;

        public void ClosePopup(PopupCloseMode closeMode) => IsDropDownOpen = false;

        protected override void OnDropDownOpened(EventArgs e)
        {
            var args = new OpenPopupEventArgs();
            PopupOpening?.Invoke(this, args);
            if (args.Cancel)
            {
                IsDropDownOpen = false;
                return;
            }

            base.OnDropDownOpened(e);
        }
    }
}
