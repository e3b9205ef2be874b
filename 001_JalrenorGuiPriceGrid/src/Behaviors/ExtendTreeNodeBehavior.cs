/*
 * Attached property that takes a new list of key values, expands the matching nodes of a
 * TreeListView in list order, and then moves to the last row.
 */
namespace Jalrenor.Gui.PriceGrid.Behaviors;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;

[ExcludeFromCodeCoverage]
public static class ExtendTreeNodeBehavior
{
    public static readonly DependencyProperty NodesProperty = DependencyProperty.RegisterAttached(
        "Nodes",
        typeof(IList<string>),
        typeof(ExtendTreeNodeBehavior),
        new UIPropertyMetadata(null, OnNodesChanged));

    public static IList<string> GetNodes(DependencyObject target) => (IList<string>)target.GetValue(NodesProperty);

    public static void SetNodes(DependencyObject target, IList<string> values) => target.SetValue(NodesProperty, values);

    private static void OnNodesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not TreeListView treeListView)
        {
            return;
        }

        if (args.NewValue is not IList<string> nodes)
        {
            return;
        }

        foreach (string keyValue in nodes)
        {
            var node = treeListView.GetNodeByKeyValue(keyValue);
            // Returns at the first key that has no node, so later keys stay collapsed and
            // MoveLastRow is skipped. For keys A, missing, C, only A is expanded.
            if (node == null)
            {
                return;
            }

            node.IsExpanded = true;
        }

        treeListView.MoveLastRow();
    }
}
