/*
 * Gives the dashboard window a UI automation peer that identifies it as a Window with a fixed name
 * and hides every child element from automation clients.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.Application
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class CustomWindowAutomationPeer : FrameworkElementAutomationPeer
    {
        public CustomWindowAutomationPeer(FrameworkElement owner) : base(owner) { }

        protected override string GetNameCore()
        {
            return "CustomWindowAutomationPeer";
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Window;
        }

        // Override this method to specifically return no children.
        protected override List<AutomationPeer> GetChildrenCore()
        {
            // Automation clients therefore treat the window as a leaf and do not walk its visual
            // tree.
            return new List<AutomationPeer>();
        }
    }
}
