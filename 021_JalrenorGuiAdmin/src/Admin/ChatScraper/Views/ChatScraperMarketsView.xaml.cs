/*
 * Code-behind of a singleton-registered WPF UserControl; the constructor does nothing beyond
 * InitializeComponent loading its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.ChatScraper.Views;

/// <summary>
/// Shown by the ChatScraperMarketsPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ChatScraperMarketsView : UserControl
{
    public ChatScraperMarketsView()
    {
        InitializeComponent();
    }
}
