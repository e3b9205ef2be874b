/*
 * Code-behind for a XAML user control; the constructor only calls InitializeComponent to load its
 * markup and sets no data context here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.CurveSettings.Views
{
    /// <summary>
    /// Interaction logic for PublicationSettingsControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class PublicationSettingsControl : UserControl
    {
        public PublicationSettingsControl()
        {
            InitializeComponent();
        }
    }
}
