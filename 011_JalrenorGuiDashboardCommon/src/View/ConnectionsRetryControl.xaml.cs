/*
 * Code-behind that only loads the control's markup; with no data context set here, it inherits its
 * parent's.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.View
{
    [ExcludeFromCodeCoverage]
    public partial class ConnectionsRetryControl : UserControl
    {
        public ConnectionsRetryControl()
        {
            InitializeComponent();
        }
    }
}
