/*
 * WPF UserControl code-behind with no logic; its module registers it once, and the constructor
 * loads the XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.ChatScraper.Views;

/// <summary>
/// Shown by the ChatScraperMessagesPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ChatScraperMessagesView : UserControl
{
    public ChatScraperMessagesView()
    {
        InitializeComponent();
    }
}
