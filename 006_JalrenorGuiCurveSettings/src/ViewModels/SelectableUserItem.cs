/*
 * Like the curve group item, but with a nullable id that defaults to null when the constructor
 * call omits it.
 */
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.CurveSettings.ViewModels
{
    public class SelectableUserItem : SelectableItem<int?>, ISelectableUserItem
    {
        public SelectableUserItem(string displayText, bool isGroupingItem, int? id = null) : base(displayText, isGroupingItem, id)
        {
        }
    }
}
