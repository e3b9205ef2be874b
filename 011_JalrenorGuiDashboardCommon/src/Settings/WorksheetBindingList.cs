/*
 * Serializable binding list placed at a column and row of a worksheet, holding curve and tenor
 * items. Clone copies the position and clones each item into a new list, keeping a null list null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class WorksheetBindingList : ICloneable
{
    public int ColumnIndex { get; set; }
    public int RowIndex { get; set; }
    public List<BindingListItemSetting> BindingListItems { get; set; }

    public object Clone()
    {
        var bindingListItems = BindingListItems?
            .Select(i => (BindingListItemSetting)i.Clone())
            .ToList();

        var clone = new WorksheetBindingList
        {
            ColumnIndex = ColumnIndex,
            RowIndex = RowIndex,
            BindingListItems = bindingListItems
        };
        return clone;
    }
}
