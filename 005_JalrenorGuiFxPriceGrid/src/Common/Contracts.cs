using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System.Collections.Generic;

namespace Jalrenor.Gui.Fx.PriceGrid.Common;

/// <summary>
/// FX curve point for a certain <see cref="Tenor" />
/// </summary>
public class FxCurvePoint
{
    /// <summary>
    /// FX curve point constructor
    /// </summary>
    public FxCurvePoint(MonthlyTenor tenor, double bid, double ask)
    {
        // This overload always sets both sides; the nullable overload below covers points where a
        // side may be missing.
        Tenor = tenor;
        BidValue = bid;
        AskValue = ask;
    }

    /// <summary>
    /// FX curve point constructor allowing null prices
    /// </summary>
    public FxCurvePoint(MonthlyTenor tenor, double? bid, double? ask)
    {
        Tenor = tenor;
        BidValue = bid;
        AskValue = ask;
    }

    /// <summary>
    /// The tenor associated with the point
    /// </summary>
    public MonthlyTenor Tenor { get; }

    /// <summary>
    /// The bid price (may be null)
    /// </summary>
    public double? BidValue { get; }

    /// <summary>
    /// The ask price (may be null)
    /// </summary>
    public double? AskValue { get; }
}

/// <summary>
/// Represents individual Fx price cell information - a price for a certain maturity (TenorValue)
/// </summary>
public class FxPriceCellInfo
{
    /// <summary>
    /// Fx price cell constructor
    /// </summary>
    /// <param name="id">The Fx curve definition id</param>
    /// <param name="tenorValue">The value of the tenor - i.e. yyyyMM</param>
    public FxPriceCellInfo(int id, int tenorValue)
    {
        // Id is the curve definition Id. FxPriceGridUpdateService groups cells by it, so each
        // curve's monitor updates only its own column.
        Id = id;
        TenorValue = tenorValue;
    }

    /// <summary>
    /// Identity of Fx curve
    /// </summary>
    public int Id { get; }

    /// <summary>
    /// Tenor value
    /// </summary>
    public int TenorValue { get; }

    /// <summary>
    /// Bid value (may be null)
    /// </summary>
    public double? Bid { get; set; }

    /// <summary>
    /// Ask value (may be null)
    /// </summary>
    public double? Ask { get; set; }
}

/// <summary>
/// FX price grid generation information arguments
/// </summary>
public class FxPriceGridArgs
{
    /// <summary>
    /// FX price grid arguments constructor
    /// </summary>
    /// <param name="columnInfos">Information about the definition of each grid column</param>
    /// <param name="fxPriceRows">List of collections that represent the tenor rows</param>
    public FxPriceGridArgs(List<FxColumnInfo> columnInfos, List<FxPriceRowViewModel> fxPriceRows)
    {
        // ColumnInfos has one more entry than each row's PriceCells, for the leading tenor column.
        ColumnInfos = columnInfos;
        FxPriceRows = fxPriceRows;
    }

    /// <summary>
    /// Information about the definition of each grid column
    /// </summary>
    public List<FxColumnInfo> ColumnInfos { get; }

    /// <summary>
    /// List of collections that represent the tenor rows
    /// </summary>
    public List<FxPriceRowViewModel> FxPriceRows { get; }
}

/// <summary>
/// Represents type of FX price grid column
/// </summary>
public enum FxColumnType
{
    /// <summary>
    /// Tenor (maturity) column
    /// </summary>
    Tenor,

    /// <summary>
    /// FX price column
    /// </summary>
    Price
}
