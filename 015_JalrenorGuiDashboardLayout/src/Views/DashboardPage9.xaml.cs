using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage9.xaml
    /// </summary>
    public partial class DashboardPage9 : UserControl
    {
        public DashboardPage9()
        {
            // Loads the XAML content; named elements are null before this.
            InitializeComponent();
        }
    }
}
