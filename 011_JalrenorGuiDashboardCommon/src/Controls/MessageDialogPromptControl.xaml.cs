/*
 * Code-behind for a XAML user control whose constructor only loads its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    /// <summary>
    /// Interaction logic for MessageDialogPromptControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MessageDialogPromptControl : UserControl
    {
        public MessageDialogPromptControl() => InitializeComponent();
    }
}
