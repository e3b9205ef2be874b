/*
 * Chooses between two data templates depending on whether the bound item reports itself as a
 * grouping item.
 */
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.CurveSettings.DataTemplateSelectors;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class SelectableItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate? GroupingItemDataTemplate { get; set; }
    public DataTemplate? ItemDataTemplate { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        var vm = item as IGroupingItem;

        // ItemDataTemplate goes to any item that doesn't implement IGroupingItem, including null,
        // and to grouping items whose flag is false.
        return vm == null || !vm.IsGroupingItem
            ? ItemDataTemplate
            : GroupingItemDataTemplate;
    }
}
