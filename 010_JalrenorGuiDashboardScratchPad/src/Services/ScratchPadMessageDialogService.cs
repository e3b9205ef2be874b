/*
 * Shows a modal message box titled "Scratch Pad Error" with one OK button and the caller's text
 * and icon.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

[ExcludeFromCodeCoverage]
internal class ScratchPadMessageDialogService : IScratchPadMessageDialogService
{
    public void ShowMessageDialog(string text, MessageBoxImage image)
    {
        DXMessageBox.Show(text, "Scratch Pad Error", MessageBoxButton.OK, image);
    }
}
