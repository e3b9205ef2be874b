/*
 * Describes one grid column. Its source type, linked curve and rounding precision are fixed at
 * construction; its name, curve group and tenor type are set afterwards.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Common.PriceGrid.Model;

/// <summary>
/// The curve a grid column shows and how its prices are rounded.
/// </summary>
public class PriceCurveDetails
{
    public PriceCurveDetails(PriceCurveType priceCurveType, LinkedCurve linkedCurve, int precision)
    {
        PriceCurveType = priceCurveType;
        LinkedCurve = linkedCurve;
        Precision = precision;
    }

    public PriceCurveType PriceCurveType { get; }

    public LinkedCurve LinkedCurve { get; }

    public int Precision { get; }

    /// <summary>
    /// The constructor leaves Name, CurveGroup and TenorType unset, so they hold null or their
    /// default until a caller fills them.
    /// </summary>
    public string Name { get; set; }

    public CurveGroup CurveGroup { get; set; }

    public TenorType TenorType { get; set; }

    public override string ToString()
    {
        // Prints only the three constructor values, so two details that differ only in name print
        // the same.
        return $"PriceCurveType [{PriceCurveType}] LinkedCurve [{LinkedCurve}] Precision [{Precision}]";
    }
}
