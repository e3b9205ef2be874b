/*
 * Packages a monthly, quarterly or annual tenor with its row type, display identifier and numeric
 * value. The constructor overload chosen fixes the row type, so an AnnualTenor always yields
 * RowTenorType.Annual.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model
{
    using Jalrenor.Gui.Common.Extensions;
    using Jalrenor.Gui.Common.PriceGrid;
    using DataContracts;

    public class TenorEnvelope
    {
        public TenorEnvelope(AnnualTenor tenor)
        {
            Tenor = tenor;
            TenorType = RowTenorType.Annual;
            // The identifier is the tenor's ToString text and the value comes from the
            // GetTenorValue extension; both are taken once, at construction.
            TenorIdentifier = tenor.ToString();
            TenorValue = tenor.GetTenorValue();
        }

        public TenorEnvelope(QuarterlyTenor tenor)
        {
            Tenor = tenor;
            TenorType = RowTenorType.Quarterly;
            TenorIdentifier = tenor.ToString();
            TenorValue = tenor.GetTenorValue();
        }

        public TenorEnvelope(MonthlyTenor tenor)
        {
            Tenor = tenor;
            TenorType = RowTenorType.Monthly;
            TenorIdentifier = tenor.ToString();
            TenorValue = tenor.GetTenorValue();
        }

        public ITenor Tenor { get; }
        public RowTenorType TenorType { get; }
        public string TenorIdentifier { get; }
        public int TenorValue { get; }
    }
}
