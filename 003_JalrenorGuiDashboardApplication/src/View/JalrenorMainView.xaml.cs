/*
 * XAML-defined user control that App registers as a singleton; its content comes entirely from
 * XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Application.View
{
    [ExcludeFromCodeCoverage]
    public partial class JalrenorMainView : UserControl
    {
        public JalrenorMainView()
        {
            InitializeComponent();
        }
    }
}
