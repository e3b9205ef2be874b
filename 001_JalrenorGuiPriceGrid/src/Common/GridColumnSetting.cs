/*
 * Serializable per-column setting holding a curve id and definition type, plus optional index
 * arrays for averages, spreads and highlights.
 */
using System;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.PriceGrid.Common;

[Serializable]
internal class GridColumnSetting
{
    public int Id { get; set; }

    public PriceCurveDefinitionType DefinitionType { get; set; }

    /// <summary>
    /// A new LinkedCurve is built from the current Id and DefinitionType on every read.
    /// </summary>
    public LinkedCurve LinkedCurve => new(Id, DefinitionType);

    public int[]? Averages { get; set; }

    public int[]? Spreads { get; set; }

    public int[]? Highlights { get; set; }
}
