/*
 * Code-behind of a singleton-registered WPF UserControl; InitializeComponent in the constructor is
 * its only work.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.ChatPriceSummary.Views;

/// <summary>
/// Shown by the ChatScraperPriceSummaryPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ChatPriceSummaryView : UserControl
{
    public ChatPriceSummaryView()
    {
        InitializeComponent();
    }
}
