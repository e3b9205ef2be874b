/*
 * Passes its display text, grouping flag and integer id straight to SelectableItem<int>, adding
 * only the ISelectableCurveGroupItem interface.
 */
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.CurveSettings.ViewModels
{
    public class SelectableCurveGroupItem : SelectableItem<int>, ISelectableCurveGroupItem
    {
        public SelectableCurveGroupItem(string displayText, bool isGroupingItem, int id) : base(displayText, isGroupingItem, id)
        {
        }
    }
}
