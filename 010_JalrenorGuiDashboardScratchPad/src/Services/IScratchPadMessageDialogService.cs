/*
 * Contract for showing a text message with a WPF MessageBoxImage icon.
 */
using System.Windows;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IScratchPadMessageDialogService
{
    void ShowMessageDialog(string text, MessageBoxImage image);
}
