/*
 * Code-behind of a WPF UserControl registered as a singleton; its constructor only calls
 * InitializeComponent to build the XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.ChatScraper.Views;

/// <summary>
/// Shown by the ChatScraperProductsPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ChatScraperProductsView : UserControl
{
    public ChatScraperProductsView()
    {
        InitializeComponent();
    }
}
