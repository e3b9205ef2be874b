/*
 * WPF UserControl code-behind, registered once by its module; the constructor just loads the
 * XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.ChatScraper.Views;

/// <summary>
/// Shown by the ChatScraperShortcutsPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ChatScraperShortcutsView : UserControl
{
    public ChatScraperShortcutsView()
    {
        InitializeComponent();
    }
}
