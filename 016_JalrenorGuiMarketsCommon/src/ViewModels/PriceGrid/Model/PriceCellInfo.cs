/*
 * Describes where a price cell sits: its linked curve, column type, row tenor type and value, and
 * the tenor itself. The tenor is also exposed through the typed property that matches its runtime
 * type.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model
{
    using System;
    using Common;
    using DataContracts;
    using DataContracts.DerivedCurves;
    using Jalrenor.Gui.Common.PriceGrid;

    public class PriceCellInfo
    {
        public PriceCellInfo(LinkedCurve id, ColumnType cellType, RowTenorType tenorType, int tenorValue, ITenor tenor)
        {
            Id = id;
            CellType = cellType;
            TenorType = tenorType;
            TenorValue = tenorValue;
            Tenor = tenor;

            // At construction exactly one typed tenor property is set; a MonthlyTenor, for
            // example, leaves QuarterlyTenor and AnnualTenor null.
            if (tenor is MonthlyTenor mt)
            {
                MonthlyTenor = mt;
            }
            else if (tenor is QuarterlyTenor qt)
            {
                QuarterlyTenor = qt;
            }
            else if (tenor is AnnualTenor at)
            {
                AnnualTenor = at;
            }
            else
            {
                // Any other ITenor type, or a null tenor, throws here, so only monthly, quarterly
                // and annual tenors can build a cell.
                throw new InvalidOperationException("Invalid Tenor Type");
            }
        }

        public LinkedCurve Id { get; }
        public ColumnType CellType { get; }
        public int TenorValue { get; }
        public ITenor Tenor { get; }
        public MonthlyTenor? MonthlyTenor { get; set; }
        public QuarterlyTenor? QuarterlyTenor { get; set; }
        public AnnualTenor? AnnualTenor { get; set; }
        public RowTenorType TenorType { get; }
    }
}
