/*
 * Wraps a CurveSource for display; Description is recomputed from it on each read, with no change
 * notification.
 */
using Jalrenor.Gui.Common.Extensions;
using System.ComponentModel;

namespace Jalrenor.Gui.CurveSettings.ViewModels
{
    public class CurveSourceItem
    {
        public CurveSourceItem(CurveSource curveSource)
        {
            CurveSource = curveSource;
        }
        public string Description => CurveSource.ToEnumDescription();
        public CurveSource CurveSource { get; set; }
    }
}
