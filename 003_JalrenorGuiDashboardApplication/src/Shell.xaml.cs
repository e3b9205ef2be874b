/*
 * Main dashboard window; builds its content from XAML and reports itself to UI automation through
 * CustomWindowAutomationPeer instead of the default peer.
 */
using DevExpress.Xpf.Core;

namespace Jalrenor.Gui.Dashboard.Application
{
    using System.Windows.Automation.Peers;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public partial class Shell : ThemedWindow
    {
        public Shell()
        {
            InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomWindowAutomationPeer(this);
        }
    }
}
