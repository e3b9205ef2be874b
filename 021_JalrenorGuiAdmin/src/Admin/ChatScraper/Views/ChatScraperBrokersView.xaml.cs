/*
 * WPF UserControl code-behind, one instance per its module's singleton registration;
 * InitializeComponent loads its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.ChatScraper.Views;

/// <summary>
/// Shown by the ChatScraperBrokersPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ChatScraperBrokersView : UserControl
{
    public ChatScraperBrokersView()
    {
        InitializeComponent();
    }
}
