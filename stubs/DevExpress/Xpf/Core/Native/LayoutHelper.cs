// Stand-in for the DevExpress WPF core helpers: finds a named element below a root in the logical tree.
using System.Windows;

namespace DevExpress.Xpf.Core.Native;

public static class LayoutHelper
{
    public static FrameworkElement? FindElementByName(DependencyObject root, string name)
    {
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            if (child is not DependencyObject element)
                continue;
            if (element is FrameworkElement { Name: var n } found && n == name)
                return found;
            if (FindElementByName(element, name) is { } deeper)
                return deeper;
        }

        return null;
    }
}
