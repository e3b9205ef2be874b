/*
 * Describes a market, built from a PriceCurveDetails object plus a name, group, region and
 * optional price curve id. Linked curve, precision and the manual flag are copied out of the
 * details when the object is built, and the details object is kept and returned as is. CanSelect
 * and IsSelected are the only properties that can be changed after construction.
 */
using System;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Model;

namespace Jalrenor.Gui.Markets.Common.Models;

public class UserMarket : ICloneable
{
    private readonly PriceCurveDetails _priceCurveDetails;
    public UserMarket(PriceCurveDetails details, string name, CurveGroup curveGroup, CurveRegion curveRegion, int? priceCurveId = null)
    {
        _priceCurveDetails = details;
        LinkedCurve = details.LinkedCurve;
        Precision = details.Precision;
        // IsManual is true only when the details report PriceCurveType.Manual.
        IsManual = details.PriceCurveType == PriceCurveType.Manual;
        Name = name;
        CurveGroup = curveGroup;
        CurveRegion = curveRegion;
        PriceCurveId = priceCurveId;
    }

    public PriceCurveDetails PriceCurveDetails()
    {
        return _priceCurveDetails;
    }
        
    public bool IsDraft { get; init; }

    public int? PendingCurveId { get; init; }

    public LinkedCurve LinkedCurve { get; }

    public string Name { get; }

    public CurveGroup CurveGroup { get; }

    public CurveRegion CurveRegion { get; }

    public int Precision { get; }

    public bool IsManual { get; }

    public int? PriceCurveId { get; }

    public bool CanSelect { get; set; }

    public bool IsSelected { get; set; }

    public override string ToString()
    {
        return $"User Market : CurveGroup [{CurveGroup}] CurveRegion [{CurveRegion}] Details [{PriceCurveDetails()} LinkedCurve [{LinkedCurve}]";
    }

    /// <summary>
    /// Builds the copy from the same PriceCurveDetails reference, so the details object is shared
    /// between the two, while the selection and draft state are copied over.
    /// </summary>
    public object Clone()
    {
        return new UserMarket(_priceCurveDetails, Name, CurveGroup, CurveRegion, PriceCurveId)
        {
            CanSelect = CanSelect,
            IsSelected = IsSelected,
            IsDraft = IsDraft,
            PendingCurveId = PendingCurveId
        };
    }
}
