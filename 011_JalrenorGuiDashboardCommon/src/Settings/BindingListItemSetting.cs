/*
 * Serializable setting pairing a curve id with a tenor; Clone returns a new instance with both
 * values copied.
 */
using System;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class BindingListItemSetting : ICloneable
{
    public int CurveId { get; set; }
    public int Tenor { get; set; }

    public object Clone()
    {
        var clone = new BindingListItemSetting
        {
            CurveId = CurveId,
            Tenor = Tenor,
        };
        return clone;
    }
}
