/*
 * Serializable settings for one price grid column, keyed by curve id and definition type, whose
 * LinkedCurve is rebuilt on each read. Clone is shallow, so the Averages, Spreads and Highlights
 * arrays are shared with the original.
 */
using System;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class PriceColumnSetting : ICloneable
{
    public int Id { get; set; }
    public PriceCurveDefinitionType DefinitionType { get; set; }

    public LinkedCurve LinkedCurve => new (Id, DefinitionType);

    public double? ColumnWidth { get; set; }
    public int? VisibleIndex { get; set; }
    public int[] Averages { get; set; }
    public int[] Spreads { get; set; }
    public int[] Highlights { get; set; }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
