using DevExpress.Xpf.Editors;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Controls;

/// <summary>
/// This class wraps <see cref="ComboBoxEdit" /> adding support
/// to prevent opening the dropdown list when IsReadOnly is true
/// and to close the dropdown list on Tab key.
/// </summary>
[ExcludeFromCodeCoverage]
public class ComboBoxEditEx : ComboBoxEdit
{
    public ComboBoxEditEx()
    {
        PopupOpening += OnPopupOpening;
    }

    private static void OnPopupOpening(object sender, OpenPopupEventArgs e)
    {
        // Every opening attempt is cancelled while read-only.
        e.Cancel = ((ComboBoxEdit)sender).IsReadOnly;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // The popup closes first, and the Tab is still passed on to the base handler.
        if (e.Key == Key.Tab && IsPopupOpen)
        {
            ClosePopup(PopupCloseMode.Normal);
        }

        base.OnKeyDown(e);
    }
}
